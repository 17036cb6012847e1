/*
 * The strip of tab buttons under a CWTabPanelControl: one button per page, laid left to right in
 * the order added, each as wide as its two lines of text need within MinButtonWidth and
 * MaxButtonWidth. The top line (the title) is drawn in TextFont0 and TextColor0 over BackImage0,
 * the bottom line (the subtitle) in TextFont1 and TextColor1 over BackImage1; the selected button
 * uses BackImageSel0 and BackImageSel1 instead, and a missing image leaves a plain fill. Selecting
 * a tab shows its page and hides the other pages; clicking a button selects its tab. KillTab
 * removes the button, selects the next tab if the closed one was selected, and raises TabClosed
 * with the closed page. The pages themselves belong to the parent control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarleLia
{
	public class CWTabPanelButtonSet : UserControl
	{
		private Image fBackImage0;
		private Image fBackImage1;
		private Image fBackImageSel0;
		private Image fBackImageSel1;
		private Font fTextFont0 = new Font("Arial", 10F, FontStyle.Bold | FontStyle.Italic);
		private Font fTextFont1 = new Font("Arial", 8F, FontStyle.Bold);
		private Color fTextColor0 = Color.Black;
		private Color fTextColor1 = Color.Black;
		private int fMaxButtonWidth = 200;
		private int fMinButtonWidth = 64;
		private Control fSelected;

		public event CWTabClosedEventHandler TabClosed;

		public Image BackImage0
		{
			get { return fBackImage0; }
			set { fBackImage0 = value; ArrangeButtons(); }
		}
		public Image BackImage1
		{
			get { return fBackImage1; }
			set { fBackImage1 = value; ArrangeButtons(); }
		}
		public Image BackImageSel0
		{
			get { return fBackImageSel0; }
			set { fBackImageSel0 = value; ArrangeButtons(); }
		}
		public Image BackImageSel1
		{
			get { return fBackImageSel1; }
			set { fBackImageSel1 = value; ArrangeButtons(); }
		}
		public Font TextFont0
		{
			get { return fTextFont0; }
			set { fTextFont0 = value; ArrangeButtons(); }
		}
		public Font TextFont1
		{
			get { return fTextFont1; }
			set { fTextFont1 = value; ArrangeButtons(); }
		}
		public Color TextColor0
		{
			get { return fTextColor0; }
			set { fTextColor0 = value; ArrangeButtons(); }
		}
		public Color TextColor1
		{
			get { return fTextColor1; }
			set { fTextColor1 = value; ArrangeButtons(); }
		}
		public int MaxButtonWidth
		{
			get { return fMaxButtonWidth; }
			set { fMaxButtonWidth = value; ArrangeButtons(); }
		}
		public int MinButtonWidth
		{
			get { return fMinButtonWidth; }
			set { fMinButtonWidth = value; ArrangeButtons(); }
		}

		public void AddTab(string MajorText, string MinorText, Control page)
		{
			TabButton button = new TabButton(this, page);
			button.MajorText = MajorText;
			button.MinorText = MinorText;
			Controls.Add(button);
			ArrangeButtons();
			SelectTab(page);
		}

		public void SelectTab(Control page)
		{
			if (FindButton(page) == null)
				return;
			fSelected = page;
			foreach (TabButton button in Controls)
			{
				if (button.Page != null)
					button.Page.Visible = (button.Page == page);
				button.Invalidate();
			}
			if (page != null)
				page.BringToFront();
		}

		public void KillTab(Control page)
		{
			TabButton button = FindButton(page);
			if (button == null)
				return;
			int index = Controls.GetChildIndex(button);
			Controls.Remove(button);
			button.Dispose();
			if (fSelected == page)
			{
				fSelected = null;
				if (Controls.Count > 0)
					SelectTab(((TabButton)Controls[Math.Min(index, Controls.Count - 1)]).Page);
			}
			ArrangeButtons();
			if (TabClosed != null)
				TabClosed(this, new CWTabClosedEventArgs(page));
		}

		/// <summary>
		/// The page of the selected tab, or null when there is none.
		/// </summary>
		public Control GetSelectedObject()
		{
			return fSelected;
		}

		/// <summary>
		/// Reads the titles again from every page that is a CWTabPanelViewBase.
		/// </summary>
		public void SetTitles()
		{
			foreach (TabButton button in Controls)
			{
				CWTabPanelViewBase view = button.Page as CWTabPanelViewBase;
				if (view != null)
				{
					button.MajorText = view.MainTitle;
					button.MinorText = view.SubTitle;
				}
			}
			ArrangeButtons();
		}

		public void SetTitles(Control page, string MajorText, string MinorText)
		{
			TabButton button = FindButton(page);
			if (button == null)
				return;
			button.MajorText = MajorText;
			button.MinorText = MinorText;
			ArrangeButtons();
		}

		private TabButton FindButton(Control page)
		{
			foreach (TabButton button in Controls)
				if (button.Page == page)
					return button;
			return null;
		}

		private void ArrangeButtons()
		{
			int x = 0;
			foreach (TabButton button in Controls)
			{
				int w = Math.Max(TextRenderer.MeasureText(button.MajorText ?? "", fTextFont0).Width,
					TextRenderer.MeasureText(button.MinorText ?? "", fTextFont1).Width) + 12;
				w = Math.Max(fMinButtonWidth, Math.Min(fMaxButtonWidth, w));
				button.Bounds = new Rectangle(x, 0, w, 36);
				button.Invalidate();
				x += w;
			}
		}

		private void DrawButton(TabButton button, Graphics g)
		{
			bool selected = (button.Page == fSelected);
			int half = button.Height / 2;
			Rectangle top = new Rectangle(0, 0, button.Width, half);
			Rectangle bottom = new Rectangle(0, half, button.Width, button.Height - half);
			g.FillRectangle(selected ? SystemBrushes.Window : SystemBrushes.Control, button.ClientRectangle);
			Image image0 = selected ? fBackImageSel0 : fBackImage0;
			Image image1 = selected ? fBackImageSel1 : fBackImage1;
			if (image0 != null) g.DrawImage(image0, top);
			if (image1 != null) g.DrawImage(image1, bottom);
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.FormatFlags = StringFormatFlags.NoWrap;
			top.Inflate(-4, 0);
			bottom.Inflate(-4, 0);
			g.DrawString(button.MajorText, fTextFont0, new SolidBrush(fTextColor0), top, format);
			g.DrawString(button.MinorText, fTextFont1, new SolidBrush(fTextColor1), bottom, format);
			g.DrawRectangle(SystemPens.ControlDarkDark, 0, 0, button.Width - 1, button.Height - 1);
		}

		/// <summary>
		/// One tab's button; the set draws it and selects its page when it is clicked.
		/// </summary>
		private class TabButton : Control
		{
			private CWTabPanelButtonSet owner;
			public Control Page;
			public string MajorText = "";
			public string MinorText = "";

			public TabButton(CWTabPanelButtonSet owner, Control page)
			{
				this.owner = owner;
				Page = page;
				SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				owner.DrawButton(this, e.Graphics);
			}

			protected override void OnClick(EventArgs e)
			{
				base.OnClick(e);
				owner.SelectTab(Page);
			}
		}
	}
}
