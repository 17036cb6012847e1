/*
 * Provides a pop-up menu control and small helper types. CWDropDownMenu stacks 24-pixel option
 * buttons added by AddOption beside a vertical side title, and ShowControl must follow the last
 * option: it adds a Cancel button, sizes the control to fit and moves it back inside its parent. A
 * click on any button, Cancel included, raises ButtonClick with the button's index, text and image
 * index and the menu's Context. The other types are a typed list of CWTemplateControl, flash
 * settings and a combo box item that carries data along with its text.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Data.SqlClient;

namespace GarleLia
{
    public class CWDropDownMenu : System.Windows.Forms.UserControl
    {
        public ImageList imageList;

        private Bitmap fBackBmp = null;
        public Bitmap BackBmp
        {
            get { return fBackBmp; }
            // Setting it disposes the old brush, makes a tiled texture of the bitmap or plain
            // white when null, and repaints.
            set { fBackBmp = value; if (fBackBrush != null) fBackBrush.Dispose(); if (fBackBmp == null) fBackBrush = new SolidBrush(Color.White); else fBackBrush = new TextureBrush(fBackBmp, System.Drawing.Drawing2D.WrapMode.Tile); this.Invalidate(); }

        }


        /// <summary>
        /// Paint fills with this brush only when no bitmap is set.
        /// </summary>
        Brush fBackBrush = new SolidBrush(Color.White);

        /// <summary>
        /// Drawn vertically in the 24-pixel strip left of the buttons.
        /// </summary>
        public String SideName = "<<NAME>>";


        public UserControl theParent;
        /// <summary>
        /// Passed unchanged in every click event's arguments.
        /// </summary>
        public object Context;

        public CWDropDownMenu()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        public CWDropDownMenu(ImageList imglist)
        {
            imageList = imglist;
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && fBackBrush != null)
            {
                fBackBrush.Dispose();
                fBackBrush = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Font = new System.Drawing.Font("Rockwell", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "BookingDropDown";
            this.Size = new System.Drawing.Size(218, 184);
            this.Load += new System.EventHandler(this.BookingDropDown_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.BookingDropDown_Paint);
        }

        private void BookingDropDown_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics gfx = e.Graphics;
            Rectangle trect = new Rectangle(0, 0, this.Width, this.Height);

            // A 1-pixel-wide column from the bitmap's left edge is stretched across the whole
            // control.
            if (fBackBmp != null)
                gfx.DrawImage(fBackBmp, trect, 0, 0, 1, fBackBmp.Height, GraphicsUnit.Pixel);
            else
                gfx.FillRectangle(fBackBrush, trect);

            // The strip width matches the x offset of 24 given to every button.
            Rectangle trect2 = new Rectangle(0, 0, 24, this.Height);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft | StringFormatFlags.DirectionVertical;
            Font sideFont = new Font("Rockwell", 12, FontStyle.Bold);
            gfx.DrawString(SideName, sideFont, Brushes.White, trect2, sf);
            sideFont.Dispose();
            sf.Dispose();

            Pen tp = new Pen(Color.Black, 2f);
            gfx.DrawRectangle(tp, trect);
            tp.Dispose();
        }

        private void buttonMouseLeave(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            b.BackColor = Color.PowderBlue;
            b.ForeColor = Color.Black;
            
        }

        private void buttonMouseEnter(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            b.BackColor = Color.AliceBlue;
            b.ForeColor = Color.Blue;
            
        }


        /// <summary>
        /// Top of the next button; starts at 2 and grows by 24 per option.
        /// </summary>
        int LastButtonY = 2;

        /// <summary>
        /// The button is 192 wide at x 24, inside the control's 218 width. Its click index is
        /// Controls.Count at the time it is added, which equals its option order when no other
        /// child controls exist. It is drawn grey if either IsEnabled or the control itself is
        /// disabled.
        /// </summary>
        public void AddOption(string OptionName, int ImageIndex, bool IsEnabled)
        {
            Button b1 = new Button();

            // DialogResult OK makes a click also set the containing form's DialogResult.
            b1.DialogResult = System.Windows.Forms.DialogResult.OK;
            b1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            b1.ForeColor = System.Drawing.SystemColors.ControlText;
            b1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            b1.ImageIndex = ImageIndex;
            b1.ImageList = this.imageList;
            b1.Location = new System.Drawing.Point(24, this.LastButtonY);
            b1.Name = "button" + this.Controls.Count;
            b1.Size = new System.Drawing.Size(192, 24);
            b1.TabIndex = this.Controls.Count;
            b1.Tag = this.Controls.Count;
            b1.Text = OptionName;
            b1.MouseEnter += new System.EventHandler(this.buttonMouseEnter);
            b1.MouseLeave += new System.EventHandler(this.buttonMouseLeave);
            b1.Click += new System.EventHandler(this.buttonClick);
            b1.Enabled = IsEnabled;

            if (this.Enabled && IsEnabled)
            {
                b1.BackColor = Color.PowderBlue;
                b1.ForeColor = Color.Black;
            }
            else
            {
                b1.BackColor = Color.Silver;
                b1.ForeColor = Color.DarkGray;
            }

            this.Controls.Add(b1);

            this.LastButtonY += 24;

        }

        private void buttonClick(object sender, EventArgs e)
        {
            // Nothing is built when no handler is attached.
            if (ButtonClick == null) return;

            Button b = (Button)sender;

            CWBDDClickEventArgs tb = new CWBDDClickEventArgs();
            // The index comes from TabIndex, not Tag, so Cancel reports its position rather than
            // -1.
            tb.Index = b.TabIndex;
            tb.Name = b.Text;
            tb.ImageIndex = b.ImageIndex;
            tb.Context = this.Context;

            ButtonClick(this, tb);
        }

        public event CWBDDClickEventHandler ButtonClick;


        /// <summary>
        /// Call once, after the last AddOption. With 3 options LastButtonY is 74, Cancel sits at 82
        /// and the height becomes 108: Cancel's bottom at 106 plus 2.
        /// </summary>
        public void ShowControl()
        {
            Button b1 = new Button();
            b1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            b1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            b1.ForeColor = System.Drawing.SystemColors.ControlText;
            b1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            b1.ImageIndex = 43;
            b1.ImageList = this.imageList;
            b1.Location = new System.Drawing.Point(24, this.LastButtonY + 8);
            b1.Name = "button" + this.Controls.Count;
            b1.Size = new System.Drawing.Size(192, 24);
            b1.TabIndex = this.Controls.Count;
            b1.Tag = -1;
            b1.Text = "Cancel";
            b1.MouseEnter += new System.EventHandler(this.buttonMouseEnter);
            b1.MouseLeave += new System.EventHandler(this.buttonMouseLeave);
            b1.Click += new System.EventHandler(this.buttonClick);
            b1.Enabled = true;
            b1.BackColor = Color.PowderBlue;
            b1.ForeColor = Color.Black;
            this.Controls.Add(b1);

            this.Size = new Size(218, this.LastButtonY + 34);
            // Moves the control left or up so its right and bottom edges stay inside the parent; a
            // control larger than its parent ends up at negative coordinates.
            if (this.Parent != null)
            {
                if (this.Location.X + this.Size.Width > Parent.Size.Width)
                    this.Location = new Point(Parent.Size.Width - this.Size.Width, this.Location.Y);

                if (this.Location.Y + this.Size.Height > Parent.Size.Height)
                    this.Location = new Point(this.Location.X, Parent.Size.Height - this.Size.Height);
            }
        }


        private void BookingDropDown_Load(object sender, System.EventArgs e)
        {
            // Focuses the first button, so at least one must exist before the control loads.
            this.Controls[0].Focus();
            this.BringToFront();
        }
    }

    /// <summary>
    /// Typed wrapper over CollectionBase.List; the indexer casts each stored item to
    /// CWTemplateControl.
    /// </summary>
    internal class CWTemplateControlCollection : System.Collections.CollectionBase
    {
        public CWTemplateControl this[int index]
        {
            get { return (CWTemplateControl)List[index]; }
            set { List[index] = value; }
        }

        public void Add(CWTemplateControl value)
        {
            List.Add(value);
        }

        public bool Contains(CWTemplateControl value)
        {
            return List.Contains(value);
        }

        public int IndexOf(CWTemplateControl value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, CWTemplateControl value)
        {
            List.Insert(index, value);
        }

        public void Remove(CWTemplateControl value)
        {
            List.Remove(value);
        }


    }

    public class CWFlashType
    {
        public CWFlashMode flashMode;
        /// <summary>
        /// Defaults to 6.
        /// </summary>
        public int flashLength = 6;
    }


    public class CWComboDataItem
    {
        public String Text;
        public int Data;
        public String DataString;

        /// <summary>
        /// Returning Text makes combo boxes display it while Data and DataString travel with the
        /// item.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// Returns the index of the first item whose Data matches, or -1; every item in the box
        /// must be a CWComboDataItem or the cast throws.
        /// </summary>
        public static int FindData(int Data, ComboBox cb)
        {
            for (int i = 0; i < cb.Items.Count; i++)
            {
                CWComboDataItem sm = (CWComboDataItem)cb.Items[i];
                if (sm.Data == Data) return (i);
            }
            return (-1);
        }
    }
}
