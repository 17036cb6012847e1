/*
 * Turns one pipe-separated template line into a drawable item (text, rectangle outline, fill, line
 * or image) and draws it inside a bounding rectangle. A constructor hands the line to LoadItem,
 * which sets the type, colour, font and four CWPosition values; for text and image items it then
 * calls ParseRow, which stores the resolved string in finaltext. Draw later reads finaltext as the
 * text to print or the image file path, so ParseRow must have run before Draw or those items get
 * an empty string. Every shape is placed through GetRelativeRect, which turns the positions into
 * pixels against the rectangle Draw is given.
 */
using System;
using CWSystem2;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace GarleLia
{
    public class CWTemplateItem
    {
        /// <summary>
        /// the type of item
        /// </summary>
        public CWTemplateItemType type;

        /// <summary>
        /// font for text items
        /// </summary>
        public Font font;

        /// <summary>
        /// x0 location property
        /// </summary>
        public CWPosition x0 = new CWPosition();

        /// <summary>
        /// y0 location property
        /// </summary>
        public CWPosition y0 = new CWPosition();

        /// <summary>
        /// x1 location property
        /// </summary>
        public CWPosition x1 = new CWPosition();

        /// <summary>
        /// y1 location property
        /// </summary>
        public CWPosition y1 = new CWPosition();

        /// <summary>
        /// formatting of string (nearside, center, farside)
        /// </summary>
        public StringFormat fmt = new StringFormat();

        /// <summary>
        /// the colour of a text object or line
        /// </summary>
        public Color color = Color.Black;

        /// <summary>
        /// line width
        /// </summary>
        public int lineWidth = 1;

        /// <summary>
        /// the text to display for a text obect
        /// can be of format: {table|field}
        /// for instance {db|username}
        /// </summary>
        public string text = "";

        /// <summary>
        /// Result of ParseRow after placeholder substitution; Draw uses it as the drawn string or
        /// the bitmap path, and it stays "" until ParseRow runs.
        /// </summary>
        private string finaltext = "";

        /// <summary>
        /// Opacity from 0 to 255 for image items; any value below 255 makes Draw build a per-pixel
        /// copy with this alpha.
        /// </summary>
        public int alpha = 255;

        /// <summary>
        /// Replaces {PATH} with the value of CWCore.GetCWD() first, then fills field placeholders
        /// from the row when one is given, otherwise from data; with neither, an empty row leaves
        /// every field blank.
        /// </summary>
        public void ParseRow(DataRow row, CWTabDropTreeData data)
        {
            //parse the {PATH}
            string newtext = text.Replace("{PATH}", CWCore.GetCWD());
            //field parsing
            if (row == null && data == null)
                row = new DataTable().NewRow();
            if (row == null)
            {
                finaltext = data.ParseText(newtext);
            }
            else
            {
                finaltext = CWString.ParseText(newtext, null, null, null, null, row);
            }
        }
        /// <summary>
        /// Leaves every field at its default; the caller sets the type and positions by hand or
        /// calls LoadItem.
        /// </summary>
        public CWTemplateItem()
        {
        }

        /// <summary>
        /// Passes neither row nor data.
        /// </summary>
        public CWTemplateItem(string TemplateText)
        {
            LoadItem(TemplateText, null, null);
        }

        public CWTemplateItem(string TemplateText, DataRow row)
        {
            LoadItem(TemplateText, row, null);
        }

        public CWTemplateItem(string TemplateText, CWTabDropTreeData data)
        {
            LoadItem(TemplateText, null, data);
        }

        /// <summary>
        /// parse a template item string
        /// </summary>
        /// <param name="TemplateText">the template line</param>
        public void LoadItem(string TemplateText, DataRow row, CWTabDropTreeData data)
        {
            // An empty line leaves the item at its defaults.
            if (TemplateText == "")
            {
                return;
            }

            string[] sa;


            // Fields are not trimmed, so spaces become part of values; for example
            // "RECT|Red|2|10|10|100|50" splits into 7 fields with the keyword first.
            sa = TemplateText.Split(new char[] { '|' });


            // TEXT needs 11 fields: font name, size, style letters, colour, x, y, width, height,
            // alignment code and text; any other count returns with nothing set.
            if (sa[0] == "TEXT")
            {
                if (sa.Length != 11)
                {
                    return;
                }
                type = CWTemplateItemType.Text;

                // Style letters combine and are case-sensitive, so "BI" gives bold italic while
                // "b" is ignored.
                FontStyle fs = FontStyle.Regular;
                if (sa[3].Contains("B")) { fs |= FontStyle.Bold; }
                if (sa[3].Contains("I")) { fs |= FontStyle.Italic; }
                if (sa[3].Contains("S")) { fs |= FontStyle.Strikeout; }
                if (sa[3].Contains("U")) { fs |= FontStyle.Underline; }

                // The size goes through StrToInt, so only whole point sizes are possible.
                this.font = new Font(sa[1], CWString.StrToInt(sa[2]), fs);
                // An unknown colour name yields a colour whose ARGB components are all zero, so
                // the item draws invisibly.
                this.color = Color.FromName(sa[4]);
                this.x0 = new CWPosition(sa[5], CWPositionRelation.left);
                this.y0 = new CWPosition(sa[6], CWPositionRelation.top);
                this.x1 = new CWPosition(sa[7], CWPositionRelation.width);
                this.y1 = new CWPosition(sa[8], CWPositionRelation.height);
                // Only a two-character code applies: the first letter sets horizontal and the
                // second vertical alignment, C for center and R for far, anything else keeps near;
                // "CR" centers horizontally and aligns to the bottom.
                if (sa[9].Length == 2)
                {
                    if (sa[9].Substring(0, 1) == "C") { fmt.Alignment = StringAlignment.Center; }
                    if (sa[9].Substring(0, 1) == "R") { fmt.Alignment = StringAlignment.Far; }
                    if (sa[9].Substring(1, 1) == "C") { fmt.LineAlignment = StringAlignment.Center; }
                    if (sa[9].Substring(1, 1) == "R") { fmt.LineAlignment = StringAlignment.Far; }
                }
                this.text = sa[10];

                // Runs after text is set, because ParseRow reads it.
                this.ParseRow(row, data);
            }

            // RECT needs 7 fields: colour, line width, x, y, width, height.
            if (sa[0] == "RECT")
            {
                if (sa.Length != 7)
                {
                    return;
                }
                type = CWTemplateItemType.Rectangle;
                this.color = Color.FromName(sa[1]);
                this.lineWidth = CWString.StrToInt(sa[2]);
                this.x0 = new CWPosition(sa[3], CWPositionRelation.left);
                this.y0 = new CWPosition(sa[4], CWPositionRelation.top);
                this.x1 = new CWPosition(sa[5], CWPositionRelation.width);
                this.y1 = new CWPosition(sa[6], CWPositionRelation.height);
            }

            // FILL needs 6 fields: colour, x, y, width, height.
            if (sa[0] == "FILL")
            {
                if (sa.Length != 6)
                {
                    return;
                }
                type = CWTemplateItemType.Fill;

                this.color = Color.FromName(sa[1]);
                this.x0 = new CWPosition(sa[2], CWPositionRelation.left);
                this.y0 = new CWPosition(sa[3], CWPositionRelation.top);
                this.x1 = new CWPosition(sa[4], CWPositionRelation.width);
                this.y1 = new CWPosition(sa[5], CWPositionRelation.height);
            }

            // LINE needs 7 fields like RECT, but the end values use the right and bottom relations
            // rather than width and height.
            if (sa[0] == "LINE")
            {
                if (sa.Length != 7)
                {
                    return;
                }
                type = CWTemplateItemType.Line;

                this.color = Color.FromName(sa[1]);
                this.lineWidth = CWString.StrToInt(sa[2]);
                this.x0 = new CWPosition(sa[3], CWPositionRelation.left);
                this.y0 = new CWPosition(sa[4], CWPositionRelation.top);
                this.x1 = new CWPosition(sa[5], CWPositionRelation.right);
                this.y1 = new CWPosition(sa[6], CWPositionRelation.bottom);
            }

            // IMAGE needs 7 fields: file path, x, y, width, height, alpha; the path goes through
            // ParseRow so it can hold {PATH} or field placeholders.
            if (sa[0] == "IMAGE")
            {
                if (sa.Length != 7)
                {
                    return;
                }
                type = CWTemplateItemType.Image;

                this.text = sa[1];
                this.x0 = new CWPosition(sa[2], CWPositionRelation.left);
                this.y0 = new CWPosition(sa[3], CWPositionRelation.top);
                this.x1 = new CWPosition(sa[4], CWPositionRelation.width);
                this.y1 = new CWPosition(sa[5], CWPositionRelation.height);
                this.alpha = CWString.StrToInt(sa[6]);
                this.ParseRow(row, data);
            }
        }

        /// <summary>
        /// draws the template item
        /// </summary>
        public void Draw(Graphics g, Rectangle clipRectangle)
        {
            // The rectangle is computed once and shared by every item type.
            Rectangle rr = GetRelativeRect(clipRectangle);
            switch (this.type)
            {
                case CWTemplateItemType.Text:
                    using (SolidBrush b = new SolidBrush(color)) { g.DrawString(finaltext, font, b, rr, fmt); }
                    break;
                case CWTemplateItemType.Fill:
                    using (SolidBrush b = new SolidBrush(color)) { g.FillRectangle(b, rr); }
                    break;
                case CWTemplateItemType.Image:
                    // Any failure to load or draw the file, such as a bad path, is swallowed, so
                    // the item simply draws nothing.
                    try
                    {
                        using (Bitmap bm = new Bitmap(finaltext))
                        if (alpha < 255)
                        {
                            using (Bitmap bm2 = new Bitmap(bm.Width, bm.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                            {
                            
                            // For .ico files the top-left pixel's colour becomes the key colour;
                            // other files use Color.Transparent. The extension test ignores case.
                            Color c1 = Color.Transparent;
                            if (finaltext.Substring(finaltext.Length - 4, 4).ToLower() == ".ico")
                            {
                                c1 = bm.GetPixel(0, 0);
                            } 
                            
                            for (int x = 0; x < bm.Width; x++)
                            {
                                for (int y = 0; y < bm.Height; y++)
                                {
                                    Color c2 = bm.GetPixel(x, y);
                                    // Pixels equal to the key become opaque white; all others keep
                                    // their RGB but take the item's alpha in place of their own,
                                    // so alpha 128 turns (255,10,20,30) into (128,10,20,30).
                                    if (c2 == c1)
                                    {
                                        bm2.SetPixel(x, y, Color.FromArgb(255, 255, 255, 255));
                                    }
                                    else
                                    {
                                        bm2.SetPixel(x, y, Color.FromArgb(alpha, c2));
                                    }
                                }
                            }
                            // The whole source bitmap is scaled into rr.
                            g.DrawImage(bm2, rr, new Rectangle(0, 0, bm2.Width, bm2.Height), GraphicsUnit.Pixel);
                            }
                        }
                        else
                        {
                            g.DrawImage(bm, rr, new Rectangle(0, 0, bm.Width, bm.Height), GraphicsUnit.Pixel);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    break;
                case CWTemplateItemType.Line:
                    // Draws from the rectangle's top-left corner to its bottom-right corner, so
                    // the line's direction follows the signs of the parsed width and height.
                    using (Pen p = new Pen(this.color, this.lineWidth)) { g.DrawLine(p, rr.Left, rr.Top, rr.Right, rr.Bottom); }
                    break;
                case CWTemplateItemType.Rectangle:
                    using (Pen p = new Pen(this.color, this.lineWidth)) { g.DrawRectangle(p, rr); }
                    break;
            }
        }

        /// <summary>
        /// return relative rectangle to supplied bounding box.
        /// </summary>
        public Rectangle GetRelativeRect(Rectangle boundsRect)
        {
            // x0 and y0 are offsets added to the bounds' left and top, while x1 and y1 are used
            // directly as width and height; with bounds at (10,20) and x0 parsing to 5, the left
            // edge is 15.
            return new Rectangle(
                boundsRect.Left + this.x0.Parse(boundsRect),
                boundsRect.Top + this.y0.Parse(boundsRect),
                this.x1.Parse(boundsRect),
                this.y1.Parse(boundsRect));
        }

        /// <summary>
        /// Returns StrToInt's value, negated when the text contains a percent sign.
        /// </summary>
        public static int StrToIntEx(string text)
        {
            if (text.Contains("%"))
            {
                return -(CWString.StrToInt(text));
            }
            return CWString.StrToInt(text);
        }
    }
}
