/*
 * Drawing helpers. The side-bitmap methods draw a horizontal banner with a gradient background and
 * text, then rotate it by 270 degrees to produce a vertical strip whose text reads bottom to top.
 * MakeLightColor and MakeDarkColor shift each RGB channel by 64 through CWNumeric.AddBYTE, and
 * Draw3DBorder uses them for its two-pixel frames. ExtractIcon wraps shell32 and returns a managed
 * copy of the native icon. CountPixels scans an image file for exact ARGB matches.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.InteropServices;

namespace CWSystem2
{
    /// <summary>
    /// One stop for MakeSideBitmapEx. Position is an x value in the unrotated banner, which after
    /// rotation is measured upward from the bottom of the strip.
    /// </summary>
    public class CWColorPos
    {
        public Color theColor = Color.White;
        public int position = 0;

        public CWColorPos(Color _theColor, int _position)
        {
            theColor = _theColor;
            position = _position;
        }
    }

    public class CWGraphics
    {
        public CWGraphics()
        {
        }

        [DllImport("shell32.dll")]
        static extern IntPtr ExtractIcon(IntPtr hInst, string lpszExeFileName, uint nIconIndex);

        [DllImport("user32.dll")]
        static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// The bitmap is created height by width so that after rotation the result is width wide
        /// and height tall. The 0-degree gradient runs color0 to color1 along the banner, which
        /// becomes bottom to top. Text starts 4 px in, does not wrap, and is trimmed by character.
        /// The caller owns the returned Bitmap.
        /// </summary>
        static public Bitmap MakeSideBitmap(int width, int height, Color color0, Color color1, Font textFont, 
            Color textColor, string text)
        {
            Bitmap tempbmp = new Bitmap(height, width);
            Graphics g = Graphics.FromImage(tempbmp);
            Rectangle rect1 = new Rectangle(0, 0, height, width);
            LinearGradientBrush brush1 = new LinearGradientBrush(rect1, color0, color1, 0f);
            g.FillRectangle(brush1, rect1);
            brush1.Dispose();
            StringFormat stringFormat = new StringFormat();
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Trimming = StringTrimming.Character;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            Rectangle rect = new Rectangle(4, 0, height-4, width);
            using (SolidBrush textBrush = new SolidBrush(textColor))
                g.DrawString(text, textFont, textBrush, rect, stringFormat);
            g.Dispose();
            tempbmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
            return tempbmp;
        }

        static public Bitmap MakeSideBitmap2(int width, int height, Color color0, Color color1, Font textFont,
            Color textColor, string text, StringAlignment align)
        {
            Bitmap tempbmp = new Bitmap(height, width);
            Graphics g = Graphics.FromImage(tempbmp);
            Rectangle rect1 = new Rectangle(0, 0, height, width);
            LinearGradientBrush brush1 = new LinearGradientBrush(rect1, color0, color1, 0f);
            g.FillRectangle(brush1, rect1);
            brush1.Dispose();
            // Draws one-pixel highlight lines at rows 1 and width-2 of the unrotated banner, which
            // become columns one pixel inside the left and right edges. For width 20 the lines
            // fall at 1 and 18.
            Rectangle rect = new Rectangle(0, 0, height, 1);
            LinearGradientBrush brush2 = new LinearGradientBrush(rect, MakeLightColor(color0), MakeLightColor(color1), 0f);
            rect.Offset(0,1);
            g.FillRectangle(brush2, rect);
            rect.Offset(0, width-3);
            g.FillRectangle(brush2, rect);
            brush2.Dispose();
            StringFormat stringFormat = new StringFormat();
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Alignment = align;
            stringFormat.Trimming = StringTrimming.Character;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            Rectangle rect2 = new Rectangle(4, 0, height - 4, width);
            using (SolidBrush textBrush = new SolidBrush(textColor))
                g.DrawString(text, textFont, textBrush, rect2, stringFormat);
            g.Dispose();
            tempbmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
            return tempbmp;
        }

        /// <summary>
        /// Stops must be in ascending position order, because widths come from differences between
        /// them. With height 100 and stops at 0, 50 and 100, there is no leading fill, gradients
        /// cover x 0 to 50 and 50 to 100, and the trailing fill is skipped. With no stops, the
        /// background is left unpainted.
        /// </summary>
        static public Bitmap MakeSideBitmapEx(int width, int height, CWColorPos[] colors, Font textFont,
            Color textColor, string text, StringAlignment align)
        {
            Bitmap tempbmp = new Bitmap(height, width);
            Graphics g = Graphics.FromImage(tempbmp);
            if (colors.Length > 0)
            {
                if (colors[0].position > 0) using (SolidBrush firstBrush = new SolidBrush(colors[0].theColor))
                    g.FillRectangle(firstBrush, new Rectangle(0, 0, colors[0].position, width));
                for (int i = 0; i < colors.Length - 1; i++)
                {
                    // The brush rectangle reaches one pixel past the filled rectangle, which keeps
                    // the painted pixels away from the brush edge where a GDI+ gradient starts to
                    // tile.
                    Rectangle rect2 = new Rectangle(colors[i].position, 0, colors[i + 1].position - colors[i].position + 2, width);
                    LinearGradientBrush brush1 = new LinearGradientBrush(rect2, colors[i].theColor, colors[i + 1].theColor, 0f);
                    Rectangle rect3 = new Rectangle(colors[i].position, 0, colors[i + 1].position - colors[i].position + 1, width);
                    g.FillRectangle(brush1, rect3);
                    brush1.Dispose();
                }
                if (colors[colors.Length - 1].position < height)
                {
                    using (SolidBrush lastBrush = new SolidBrush(colors[colors.Length - 1].theColor))
                        g.FillRectangle(lastBrush, new Rectangle(colors[colors.Length - 1].position, 0, height - colors[colors.Length - 1].position, width));
                }
            }
            // Unlike the other two variants, this one does not set NoWrap, so text may wrap.
            if (text != "")
            {
                StringFormat stringFormat = new StringFormat();
                stringFormat.LineAlignment = StringAlignment.Center;
                stringFormat.Trimming = StringTrimming.Character;
                stringFormat.Alignment = align;
                Rectangle rect = new Rectangle(4, 0, height - 4, width);
                using (SolidBrush textBrush = new SolidBrush(textColor))
                    g.DrawString(text, textFont, textBrush, rect, stringFormat);
            }
            g.Dispose();
            tempbmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
            return tempbmp;
        }

        /// <summary>
        /// The result is always opaque, because FromArgb with three arguments drops the input's
        /// alpha.
        /// </summary>
        static public Color MakeLightColor(Color normColor)
        {
            int R = CWNumeric.AddBYTE(normColor.R, 64);
            int G = CWNumeric.AddBYTE(normColor.G, 64);
            int B = CWNumeric.AddBYTE(normColor.B, 64);
            return Color.FromArgb(R, G, B);
        }

        static public Color MakeDarkColor(Color normColor)
        {
            int R = CWNumeric.AddBYTE(normColor.R, -64);
            int G = CWNumeric.AddBYTE(normColor.G, -64);
            int B = CWNumeric.AddBYTE(normColor.B, -64);
            return Color.FromArgb(R, G, B);
        }

        static public void Draw3DBorder(Graphics g, Rectangle fullRect, Color mainColor)
        {
            Draw3DBorder(g, fullRect, mainColor, false);
        }

        /// <summary>
        /// For SystemColors.Control, the system light and dark shades are used; any other color is
        /// shifted by 64. Raised draws, from the outer edge inward, main then white on the top and
        /// left edges and black then dark on the bottom and right. Sunken draws dark then main on
        /// the top and left, and white then light on the bottom and right. Right and Bottom are
        /// exclusive, so r-1 and b-1 are the last pixels inside.
        /// </summary>
        static public void Draw3DBorder(Graphics g, Rectangle fullRect, Color mainColor, bool Raised)
        {
            Color LightColor, DarkColor;
            if (mainColor == System.Drawing.SystemColors.Control)
            {
                LightColor = System.Drawing.SystemColors.ControlLight;
                DarkColor = System.Drawing.SystemColors.ControlDark;
            }
            else
            {
                LightColor = CWGraphics.MakeLightColor(mainColor);
                DarkColor = CWGraphics.MakeDarkColor(mainColor);
            }
            Pen p1, p2, p3, p4;
            if (Raised)
            {
                p1 = new Pen(DarkColor, 1);
                p3 = new Pen(mainColor, 1);
                p2 = new Pen(Color.White, 1);
                p4 = new Pen(Color.Black, 1);
            }
            else
            {
                p1 = new Pen(LightColor, 1);
                p3 = new Pen(DarkColor, 1);
                p2 = new Pen(mainColor, 1);
                p4 = new Pen(Color.White, 1);
            }
            int l = fullRect.Left, r = fullRect.Right, t = fullRect.Top, b = fullRect.Bottom;
            g.DrawLine(p3, l, b-2, l, t);
            g.DrawLine(p3, l, t, r-2, t);

            g.DrawLine(p2, l+1, b-3, l+1, t+1);
            g.DrawLine(p2, l+1, t+1, r-3, t+1);

            g.DrawLine(p4, l, b-1, r-1, b-1);
            g.DrawLine(p4, r-1, b-1, r-1, t);

            g.DrawLine(p1, l+1, b-2, r-2, b-2);
            g.DrawLine(p1, r-2, b-2, r-2, t+1);

        }
        
        /// <summary>
        /// "C:\x.dll,3" loads icon 3 from C:\x.dll. A definition without a comma returns null.
        /// </summary>
        static public Icon ExtractIcon(string IconDefinition)
        {
            string[] arr = IconDefinition.Split(',');
            if (arr.Length < 2) return null;
            return ExtractIcon(arr[0], CWString.StrToInt(arr[1]));
        }

        /// <summary>
        /// Passes the HINSTANCE of this assembly's first module to shell32 ExtractIcon, and a zero
        /// handle returns null. The icon is cloned so the native handle can be released with
        /// DestroyIcon.
        /// </summary>
        static public Icon ExtractIcon(string Filename, int index)
        {
            IntPtr hIcon = ExtractIcon(
                                                System.Runtime.InteropServices.Marshal.GetHINSTANCE(
                                                Assembly.GetExecutingAssembly().GetLoadedModules()[0]), Filename, (uint)index);
            if (hIcon == IntPtr.Zero) return null;
            Icon icon = (Icon)Icon.FromHandle(hIcon).Clone();
            DestroyIcon(hIcon);
            return icon;
        }

        /// <summary>
        /// Compares full ARGB values, so alpha must match too. The Negate count plus the plain
        /// count always equals width times height.
        /// </summary>
        static public long CountPixels(string Filename, Color color, bool Negate)
        {
            Bitmap bmp = new Bitmap(Filename);
            long c = 0;
            for (int x = 0; x < bmp.Width; x++)
            {
                for (int y = 0; y < bmp.Height; y++)
                {
                    Color c1 = bmp.GetPixel(x, y);
                    if (Negate)
                    {
                        if (c1.ToArgb() != color.ToArgb()) c++;
                    }
                    else
                    {
                        if (c1.ToArgb() == color.ToArgb()) c++;
                    }
                }
            }
            bmp.Dispose();
            return c;
        }
    }
}
