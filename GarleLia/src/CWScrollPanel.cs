/*
 * A scrolling drawing surface. The outer control has AutoScroll on and holds one inner CWPanel,
 * pnlArea, whose size is the page size, so scroll bars appear whenever the page is larger than the
 * visible area. Paint and mouse events from the inner panel are raised again with this control as
 * sender. Child controls are added to the inner panel through the Controls_ methods. The page size
 * the caller asked for is kept in fPageWidth and fPageHeight, while the inner panel is never
 * smaller than the client area.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GarleLia
{
    public class CWScrollPanel : UserControl
    {
        private System.ComponentModel.IContainer components;
        private CWPanel pnlArea;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.pnlArea = new GarleLia.CWPanel();
            this.SuspendLayout();
            // 
            // pnlArea
            // 
            this.pnlArea.Buffered = false;
            this.pnlArea.Location = new System.Drawing.Point(0, 0);
            this.pnlArea.Name = "pnlArea";
            this.pnlArea.Size = new System.Drawing.Size(10, 10);
            this.pnlArea.TabIndex = 0;
            this.pnlArea.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlArea_Paint);
            this.pnlArea.Click += new System.EventHandler(this.pnlArea_Click);
            this.pnlArea.DoubleClick += new System.EventHandler(this.pnlArea_DoubleClick);
            this.pnlArea.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlArea_MouseMove);
            this.pnlArea.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlArea_MouseDown);
            this.pnlArea.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlArea_MouseUp);
            // 
            // CWScrollPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.Controls.Add(this.pnlArea);
            this.Name = "CWScrollPanel";
            this.Size = new System.Drawing.Size(13, 14);
            this.Resize += new System.EventHandler(this.CWScrollPanel_Resize);
            this.ResumeLayout(false);

        }

        int fPageWidth;
        int fPageHeight;

        public int PageWidth
        {
            get
            {
                return fPageWidth;
            }
            set
            {
                fPageWidth = value;
                // Passing -1 tells SetPageSize to keep the panel's current height.
                SetPageSize(fPageWidth, -1);
            }
        }

        public int PageHeight
        {
            get
            {
                return fPageHeight;
            }
            set
            {
                fPageHeight = value;
                SetPageSize(-1, fPageHeight);
            }
        }

        /// <summary>
        /// These hide the inherited events of the same names. They fire for actions on the inner
        /// panel, which always covers the whole client area.
        /// </summary>
        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler MouseUp;

        /// <summary>
        /// Being new rather than an override, this only runs through a CWScrollPanel reference. It
        /// also invalidates the inner panel, where the page is drawn.
        /// </summary>
        public new void Invalidate()
        {
            base.Invalidate();
            
            pnlArea.Invalidate();
        }

        public CWScrollPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Maps to the inner panel's Buffered setting, since the inner panel is where drawing
        /// happens.
        /// </summary>
        public bool DoubleBuffered
        {
            get
            {
                return pnlArea.Buffered;
            }
            set
            {
                pnlArea.Buffered = value;
            }
        }

        // Physically adjust the scroll area size (we still want to remember the control's size)
        public void SetPageSize(int Width, int Height)
        {
            SetPageSize( new Size(Width, Height));
        }

        public void SetPageSize( Size newSize)
        {
            SetPageSizeInternal( newSize, true);
        }

        /// <summary>
        /// Example with a 300x200 client area and the panel at 300x200: SetPageSize(1000, -1)
        /// stores width 1000, takes the height from the panel and gives a 1000x200 panel.
        /// SetPageSize(100, 50) stores 100 and 50, but the panel is clamped up to 300x200.
        /// </summary>
        void SetPageSizeInternal(Size newSize, bool UpdateVars)
        {
            // Only values above -1 are stored, so -1 never overwrites a remembered dimension.
            if (UpdateVars)
            {
                if (newSize.Width > -1)
                {
                    fPageWidth = newSize.Width;
                }
                if (newSize.Height > -1)
                {
                    fPageHeight = newSize.Height;
                }
            }

            if (newSize.Width == -1)
            {
                newSize.Width = pnlArea.Size.Width;
            }

            if (newSize.Height == -1)
            {
                newSize.Height = pnlArea.Size.Height;
            }

            if (newSize.Width < this.ClientRectangle.Width)
            {
                newSize.Width = this.ClientRectangle.Width;
            }

            if (newSize.Height < this.ClientRectangle.Height)
            {
                newSize.Height = this.ClientRectangle.Height;
            }

            // The panel is only resized and repainted when its size actually changes.
            if (newSize.Width != pnlArea.Size.Width ||
                newSize.Height != pnlArea.Size.Height)
            {
                pnlArea.Size = newSize;
                pnlArea.Invalidate();
            }
        }

        public event PaintEventHandler PaintPage;

        private void CWScrollPanel_Resize(object sender, EventArgs e)
        {
            // Reapplies the remembered page size without storing it. A 400x300 page grows to
            // 600x500 when the control does, and returns to 400x300 when the control shrinks back.
            SetPageSizeInternal(new Size( fPageWidth, fPageHeight ), false);
        }

        private void pnlArea_Paint(object sender, PaintEventArgs e)
        {
            // Forwards the panel's own PaintEventArgs, so drawing coordinates start at the page's
            // top-left whatever the scroll position.
            if (PaintPage != null)
            {
                PaintPage(this, e);
            }
        }

        public void Controls_Add(Control ctrl)
        {
            pnlArea.Controls.Add(ctrl);
        }

        public int Controls_IndexOf(Control ctrl)
        {
            return pnlArea.Controls.IndexOf(ctrl);
        }

        public void Controls_Remove(Control ctrl)
        {
            pnlArea.Controls.Remove(ctrl);
        }

        private void pnlArea_Click(object sender, EventArgs e)
        {
            if (Click != null)
            {
                Click(this, new EventArgs());
            }
        }

        private void pnlArea_DoubleClick(object sender, EventArgs e)
        {
            if (DoubleClick != null)
            {
                DoubleClick(this, new EventArgs());
            }
        }

        /// <summary>
        /// Mouse arguments are passed through unchanged, so positions are in page coordinates
        /// rather than this control's coordinates.
        /// </summary>
        private void pnlArea_MouseDown(object sender, MouseEventArgs e)
        {
            if (MouseDown != null)
            {
                MouseDown(this, e);
            }
        }

        private void pnlArea_MouseMove(object sender, MouseEventArgs e)
        {
            if (MouseMove != null)
            {
                MouseMove(this, e);
            }
        }

        private void pnlArea_MouseUp(object sender, MouseEventArgs e)
        {
            if (MouseUp != null)
            {
                MouseUp(this, e);
            }
        }
    }
}
