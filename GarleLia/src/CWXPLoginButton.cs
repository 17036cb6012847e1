/*
 * A picture button for the log-on screen. It draws ImageNormal, ImageOver while the mouse is over
 * it, or ImageDown while it is pressed, stretched over the whole button, with CentralImage centred
 * on top (shrunk to fit when larger) and moved one pixel down and right while pressed. A state
 * without its image falls back to ImageNormal; with no images at all it draws as a plain button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarleLia
{
	public class CWXPLoginButton : Button
	{
		private CWButtonState fState = CWButtonState.normal;
		private Image fCentralImage;
		private Image fImageNormal;
		private Image fImageOver;
		private Image fImageDown;

		public Image CentralImage
		{
			get { return fCentralImage; }
			set { fCentralImage = value; Invalidate(); }
		}
		public Image ImageNormal
		{
			get { return fImageNormal; }
			set { fImageNormal = value; Invalidate(); }
		}
		public Image ImageOver
		{
			get { return fImageOver; }
			set { fImageOver = value; Invalidate(); }
		}
		public Image ImageDown
		{
			get { return fImageDown; }
			set { fImageDown = value; Invalidate(); }
		}

		private void SetState(CWButtonState state)
		{
			fState = state;
			Invalidate();
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			SetState(CWButtonState.over);
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			SetState(CWButtonState.normal);
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left) SetState(CWButtonState.down);
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			SetState(ClientRectangle.Contains(e.Location) ? CWButtonState.over : CWButtonState.normal);
			base.OnMouseUp(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Image back = fImageNormal;
			if (fState == CWButtonState.over && fImageOver != null) back = fImageOver;
			if (fState == CWButtonState.down && fImageDown != null) back = fImageDown;
			if (back == null)
				base.OnPaint(e);
			else
			{
				e.Graphics.Clear(Parent != null ? Parent.BackColor : BackColor);
				e.Graphics.DrawImage(back, ClientRectangle);
			}
			if (fCentralImage == null) return;
			Size size = fCentralImage.Size;
			if (size.Width > Width - 8 || size.Height > Height - 8)
			{
				float scale = Math.Min((Width - 8) / (float)size.Width, (Height - 8) / (float)size.Height);
				size = new Size((int)(size.Width * scale), (int)(size.Height * scale));
			}
			int shift = fState == CWButtonState.down ? 1 : 0;
			e.Graphics.DrawImage(fCentralImage, new Rectangle((Width - size.Width) / 2 + shift, (Height - size.Height) / 2 + shift, size.Width, size.Height));
		}
	}
}
