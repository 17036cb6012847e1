/*
 * A side panel that collapses to a narrow strip. Setting Showing resizes the panel to its full or
 * its narrow width and shows or hides every child control. While collapsed, the Paint handler
 * draws a bitmap of TabText turned on its side. The bitmap and the narrow width are rebuilt
 * whenever TabText or TextFont is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GarleLia {
    public class CWToolPanel : UserControl {
        protected bool fShowing = true;
        protected string fTabText = "";
        protected Font fTextFont = new Font( "System", 8.0f );
        /// <summary>
        /// Overwritten with the current width on every size change while expanded.
        /// </summary>
        protected int fFullWidth = 16;
        protected int fMiniWidth = 16;
        protected Bitmap bmp = null;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBox1;

        public bool Showing {
            set {
                fShowing = value;
                Reconfigure();
            }
            get {
                return fShowing;
            }
        }

        public string TabText {
            set {
                fTabText = value;
                CreateSideBitmap();
            }
            get {
                return fTabText;
            }
        }

        public Font TextFont {
            set {
                fTextFont = value;
                CreateSideBitmap();
            }
            get {
                return fTextFont;
            }
        }

        public CWToolPanel() {
            InitializeComponent();

            // Assigns the field rather than the property, so no bitmap is made here, and a
            // collapsed panel draws nothing until TabText or TextFont is set.
            fTabText = this.Name;
        }

        private void Reconfigure() {
            if ( fShowing == true ) {
                this.Size = new Size( fFullWidth, this.Size.Height );

                for ( int i = 0; i < this.Controls.Count; i++ ) {
                    this.Controls[i].Visible = true;
                }
                this.Invalidate();
            }
            else {
                this.Size = new Size( fMiniWidth, this.Size.Height );

                for ( int i = 0; i < this.Controls.Count; i++ ) {
                    this.Controls[i].Visible = false;
                }
                this.Invalidate();
            }
        }

        protected virtual void CreateSideBitmap() {
            // Reading Handle creates the window handle if it does not exist yet.
            Graphics g = Graphics.FromHwnd( this.Handle );
            SizeF sizef = g.MeasureString( TabText, TextFont );
            int w = 4 + (int)sizef.Width;

            // Example: text measuring 60x13 gives a 64x17 bitmap, and 17 becomes the narrow width.
            // After rotation the bitmap is 17 wide and 64 tall, so it fits the collapsed strip.
            fMiniWidth = 4 + (int)sizef.Height;

            if ( bmp != null ) {
                bmp.Dispose();
            }
            bmp = new Bitmap( w, fMiniWidth, g );
            Graphics gb = Graphics.FromImage( bmp );

            StringFormat sf = new StringFormat();

            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            using ( SolidBrush brush = new SolidBrush( Color.Black ) ) {
                gb.DrawString( TabText, TextFont, brush, 2.0f, 2.0f );
            }
            using ( Pen pen = new Pen( this.ForeColor, 1.0f ) ) {
                gb.DrawRectangle( pen, new Rectangle( 0, 0, w - 1, fMiniWidth - 1 ) );
            }
            gb.Dispose();

            // Rotate270FlipNone turns the image so the text reads from bottom to top.
            bmp.RotateFlip( RotateFlipType.Rotate270FlipNone );
            g.Dispose();
        }

        private void CWToolPanel_Paint( object sender, PaintEventArgs e ) {
            // When expanded, the child controls are visible and nothing extra is drawn.
            if ( fShowing ) {
                return;
            }

            if ( bmp != null ) {
                e.Graphics.DrawImage( bmp, 2, 2 );
            }
        }

        private void CWToolPanel_SizeChanged( object sender, EventArgs e ) {
            if ( fShowing ) {
                fFullWidth = this.Size.Width;
            }

            this.Invalidate();
        }
        protected override void Dispose( bool disposing ) {
            if ( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ( (System.ComponentModel.ISupportInitialize) ( this.pictureBox1 ) ).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point( 47, 0 );
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size( 62, 50 );
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // CWToolPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.pictureBox1 );
            this.Name = "CWToolPanel";
            this.Paint += new System.Windows.Forms.PaintEventHandler( this.CWToolPanel_Paint );
            this.SizeChanged += new System.EventHandler( this.CWToolPanel_SizeChanged );
            ( (System.ComponentModel.ISupportInitialize) ( this.pictureBox1 ) ).EndInit();
            this.ResumeLayout( false );

        }
    }
}
