/*
 * Paints the column headings above a list of location time-bar rows: Location, Availability, Price
 * and Holds, each in a bold font, centred and underlined. The heading rectangles repeat the x
 * positions and widths that LocationTimeBarControl uses for its name, time bar, price and
 * occupancy, so the two controls must change together.
 */
namespace Premises2009
{
	using System.Drawing;

	using System.Windows.Forms;

	public class LocationTimeBarsHeaderControl : System.Windows.Forms.UserControl
	{
		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public LocationTimeBarsHeaderControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Heading font; the setter invalidates the control so the headings are repainted in the
		/// new font.
		/// </summary>
		private Font fHeaderFont = new Font("Arial", 8, System.Drawing.FontStyle.Bold);

		public Font HeaderFont
		{
			get
			{
				return fHeaderFont;
			}
			set
			{
				fHeaderFont = value;
				Invalidate();
			}
		}

		private void LocationTimeBarsHeaderControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics gfx = e.Graphics;

			StringFormat sfCenterLeft = new StringFormat();
			sfCenterLeft.Alignment = StringAlignment.Far;
			sfCenterLeft.LineAlignment = StringAlignment.Center;
			sfCenterLeft.Trimming = StringTrimming.EllipsisCharacter;

			StringFormat sfCenter = new StringFormat();
			sfCenter.Alignment = StringAlignment.Center;
			sfCenter.LineAlignment = StringAlignment.Center;
			sfCenter.Trimming = StringTrimming.EllipsisCharacter;

			Brush foreBrush = new SolidBrush(ForeColor);

			Pen underlinePen = new Pen(Color.Black, 2);

			// Each underline is a 2-pixel line at y 15, drawn just inside the ends of its heading
			// rectangle. For example, Location's 4–84 column gets a line from 6 to 82.
			gfx.DrawString("Location", fHeaderFont, foreBrush, new RectangleF(4, 0, 80, 14), sfCenter);
			gfx.DrawLine(underlinePen, 6, 15, 82, 15);
			gfx.DrawString("Price", fHeaderFont, foreBrush, new RectangleF(554, 0, 100, 14), sfCenter);
			gfx.DrawLine(underlinePen, 556, 15, 652, 15);
			gfx.DrawString("Availability", fHeaderFont, foreBrush, new RectangleF(88, 0, 426, 14), sfCenter);
			gfx.DrawLine(underlinePen, 90, 15, 510, 15);
			gfx.DrawString("Holds", fHeaderFont, foreBrush, new RectangleF(654, 0, 50, 14), sfCenter);
			gfx.DrawLine(underlinePen, 656, 15, 700, 15);

			// The pen, brush and both string formats are created on every paint and released here
			// before the handler returns.
			underlinePen.Dispose();
			foreBrush.Dispose();
			sfCenter.Dispose();
			sfCenterLeft.Dispose();
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "LocationTimeBarsHeaderControl";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.LocationTimeBarsHeaderControl_Paint);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
