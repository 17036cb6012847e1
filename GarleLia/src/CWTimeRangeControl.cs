/*
 * Draws a one-day hour scale, coloured sections and a single draggable time bar, and flags the bar
 * as invalid or warning when it overlaps sections. The bar's ends are set with mouse clicks or
 * through BarStart/BarEnd. GetTimeSpan and GetXPos convert between pixels and times across the
 * StartHour..EndHour span. Each change runs Check to recompute the flags before repainting, so
 * Paint only reads the flags. TimesChanged fires only on mouse input, and InvalidChanged fires
 * only when the invalid flag flips.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CWSystem2;

namespace GarleLia
{
	public class CWTimeRangeControl : System.Windows.Forms.UserControl
	{
		#region Forms items

		/// <summary>
		/// Visible span of the scale in whole hours; the setters keep StartHour below EndHour so
		/// the span used as a divisor is never zero.
		/// </summary>
		private int fStartHour = 8;
		private int fEndHour = 23;
		private System.Drawing.Color fSubLineColor = Color.Gray;
		private System.Drawing.Color fScaleBackColor = Color.Silver;
		private System.Drawing.Color fBarColor = Color.DarkGreen;
		private System.Drawing.Color fBarColorInvalid = Color.Red;
		private System.Drawing.Color fBarColorWarning = Color.Yellow;
		/// <summary>
		/// Recomputed by Check from the bar and sections, so values written through Invalid or
		/// Warning last only until the next Check.
		/// </summary>
		private bool fInvalid = false;
		private bool fWarning = false;
		private bool fShowTime = true;
		private bool fReadOnly = false;
		#endregion

		#region VS Forms Generated
		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null ) 
					components.Dispose();
				
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CWTimeRangeControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "CWTimeRangeControl";
			this.Size = new System.Drawing.Size(336, 39);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.CWTimeRangeControl_Paint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CWTimeRangeControl_MouseDown);
			this.ResumeLayout(false);

		}
		#endregion

		#region Public Properties
		public int StartHour
		{
			get { return fStartHour; }
			set
			{
				// Rejected silently, so the order of assignments matters: to move the span from
				// 8–23 to 1–6, set StartHour=1 first; setting EndHour=6 first fails because 6 <=
				// 8.
				if (value >= fEndHour)
					return;
				fStartHour = value;
				Invalidate();
			}
		}

		public int EndHour
		{
			get { return fEndHour; }
			set
			{
				if (value <= fStartHour)
					return;
				fEndHour = value;
				Invalidate();
			}
		}

		public System.Drawing.Color SubLineColor
		{
			get { return fSubLineColor; }
			set
			{
				fSubLineColor = value;
				Invalidate();
			}
		}

		public System.Drawing.Color ScaleBackColor
		{
			get { return fScaleBackColor; }
			set
			{
				fScaleBackColor = value;
				Invalidate();
			}
		}

		public System.Drawing.Color BarColor
		{
			get { return fBarColor; }
			set
			{
				fBarColor = value;
				Invalidate();
			}
		}

		public System.Drawing.Color BarColorInvalid
		{
			get { return fBarColorInvalid; }
			set
			{
				fBarColorInvalid = value;
				Invalidate();
			}
		}

		public System.Drawing.Color BarColorWarning
		{
			get { return fBarColorWarning; }
			set
			{
				fBarColorWarning = value;
				Invalidate();
			}
		}

		public bool Invalid
		{
			get { return fInvalid; }
			// Does not raise InvalidChanged, and any later Check overwrites the value.
			set
			{
				fInvalid = value;
				Invalidate();
			}
		}

		public bool Warning
		{
			get { return fWarning; }
			set
			{
				fWarning = value;
				Invalidate();
			}
		}

		public bool ShowTime
		{
			get { return fShowTime; }
			set
			{
				fShowTime = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Only blocks mouse input; BarStart, BarEnd and sections can still be changed from code,
		/// so no repaint is needed.
		/// </summary>
		public bool ReadOnly
		{
			get { return fReadOnly; }
			set { fReadOnly = value; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Check runs before Invalidate so the new section's overlap is reflected in the bar colour
		/// of the next paint.
		/// </summary>
		public CWTimeRange AddSection(TimeSpan StartTime, TimeSpan EndTime, System.Drawing.Color RangeColor, bool Invalid)
		{
			CWTimeRange newSection = new CWTimeRange(StartTime, EndTime);
			newSection.RangeColor = RangeColor;
			newSection.Invalid = Invalid;
			Sections.Add(newSection);
			Check();
			Invalidate();
			return newSection;
		}

		/// <summary>
		/// Keeps only the time of day, so the dates are dropped and a range across midnight ends up
		/// with its end before its start.
		/// </summary>
		public CWTimeRange AddSection(DateTime StartTime, DateTime EndTime, System.Drawing.Color RangeColor, bool Invalid)
		{
			return AddSection(StartTime.TimeOfDay, EndTime.TimeOfDay, RangeColor, Invalid);
		}

		public void ClearSections()
		{
			Sections.Clear();
			Check();
			Invalidate();
		}

		#endregion
		#region Events
		
		private EventHandler TimesChangedEvent;
		/// <summary>
		/// Stored in an explicit delegate field so that Check and the mouse handler can raise it
		/// directly.
		/// </summary>
		public event EventHandler TimesChanged
		{
			add
			{ 
				lock (this)
				{
					TimesChangedEvent += value;
				}
			}
			remove
			{ 
				lock (this)
				{
					TimesChangedEvent -= value;
				}
			}
		}
		
		private EventHandler InvalidChangedEvent;
		public event EventHandler InvalidChanged
		{
			add
			{ 
				lock (this)
				{
					InvalidChangedEvent += value;
				}
			}
			remove
			{ 
				lock (this)
				{
					InvalidChangedEvent -= value;
				}
			}
		}
		
		#endregion

		public TimeSpan BarStart
		{
			get { return Bar.StartTime; }
			// Unlike a mouse click, this setter does not swap the ends when start passes end, and
			// it does not raise TimesChanged.
			set
			{
				Bar.StartTime = value;
				Check();
				Invalidate();
			}
		}

		public TimeSpan BarEnd
		{
			get { return Bar.EndTime; }
			set
			{
				Bar.EndTime = value;
				Check();
				Invalidate();
			}
		}

		#region CWTimeRange Collection
		/// <summary>
		/// Coloured periods that the bar is tested against; an Invalid section makes an overlap an
		/// error, and any other section makes it a warning.
		/// </summary>
		CWTimeRangeCollection Sections;

		CWTimeRange Bar;
		#endregion

		public CWTimeRangeControl()
		{
			InitializeComponent();
			Sections = new CWTimeRangeCollection();
			// Default bar runs from 9:00 to 17:00.
			Bar = new CWTimeRange(new TimeSpan(9,0,0), new TimeSpan(17,0,0));
		}

		/// <summary>
		/// The overlap test is strict, so ranges that only touch don't count: with a bar of
		/// 9:00–12:00 and an invalid section of 12:00–13:00, 12:00 &gt; 12:00 is false and the bar
		/// stays valid. Any invalid overlap wins over warnings when painting.
		/// </summary>
		private void Check()
		{
			bool revInvalid = Invalid;
			fInvalid = false;
			fWarning = false;
			for (int i = 0; i < Sections.Count; i++)
			{
				if (Sections[i].Invalid)
				{
					if (Bar.EndTime > Sections[i].StartTime && Bar.StartTime < Sections[i].EndTime)
						fInvalid = true;
				}
				else
				{
					if (Bar.EndTime > Sections[i].StartTime && Bar.StartTime < Sections[i].EndTime)
						fWarning = true;
				}
			}
			// Compared with the value from before the reset, so the event fires once per flip and
			// not on every Check.
			if ((revInvalid != fInvalid) && (InvalidChangedEvent != null))
				InvalidChangedEvent(this, new System.EventArgs());
		}

		/// <summary>
		/// Layout: hour labels in the top 16 px, the scale band from y=16 to barh, and the bar time
		/// text in the bottom 18 px when ShowTime is set. Sections span the full height and are
		/// drawn before the grid lines and the bar, so those stay visible on top.
		/// </summary>
		private void CWTimeRangeControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Pen p = new Pen(ForeColor, 1);
			Pen s = new Pen(SubLineColor, 1);
			Brush b = new SolidBrush(ForeColor);
			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Center;
			Graphics g = e.Graphics;
			Rectangle r = new Rectangle(0,  0, Width, Height);
			int barh = Height - 18;
			if (!ShowTime) barh = Height - 6;
			using (SolidBrush fb = new SolidBrush(BackColor))
				g.FillRectangle(fb, r);
			using (SolidBrush fb = new SolidBrush(ScaleBackColor))
				g.FillRectangle(fb, new Rectangle(12, 16, Width - 24, barh - 16));
			int x1, x2, i;
			for (i = 0; i < Sections.Count; i++)
			{
				x1 = GetXPos(Sections[i].StartTime);
				x2 = GetXPos(Sections[i].EndTime);
				using (SolidBrush fb = new SolidBrush(Sections[i].RangeColor))
					g.FillRectangle(fb, new Rectangle(x1, 0, x2 - x1, Height));
			}
			int x;
			for (int l = StartHour; l <= EndHour; l++)
			{
				x = GetXPos(l, 0);
				g.DrawLine(p, x, 14, x, barh);
				g.DrawString(string.Format("{0:00}", l), Font, b, new Rectangle(x - 20, 0, 40, 16), fmt);
				// Quarter-hour sublines are drawn only between hour lines, never after the last
				// hour.
				if (l < EndHour)
				{
					for (int j = 15; j < 60; j += 15)
					{
						x = GetXPos(l, j);
						g.DrawLine(s, x, 16, x, barh);
					}
				}
			}
			g.DrawLine(p, 12, 16, Width - 12, 16);
			g.DrawLine(p, 12, barh, Width - 12, barh);

			x1 = GetXPos(Bar.StartTime);
			x2 = GetXPos(Bar.EndTime);
			Rectangle br = new Rectangle(x1, 20, x2 - x1, barh - 26);
			Brush bb;
			if (fInvalid)
				bb = new SolidBrush(fBarColorInvalid);
			else if (fWarning)
				bb = new SolidBrush(fBarColorWarning);
			else
				bb = new SolidBrush(fBarColor);
			g.FillRectangle(bb, br);
			CWGraphics.Draw3DBorder(g, br, Color.Gray, true);
			if (ShowTime)
			{
				string bto = string.Format("{0:00}:{1:00} - {2:00}:{3:00}", Bar.StartTime.Hours, Bar.StartTime.Minutes, Bar.EndTime.Hours, Bar.EndTime.Minutes);
				// Drawn with the bar's own brush, so the text takes the red, yellow or green state
				// colour.
				using (Font bf = new Font(Font, FontStyle.Bold))
					g.DrawString(bto, bf, bb, new Rectangle(0, Height-18, Width, 18), fmt);
			}
			bb.Dispose();
			fmt.Dispose();
			b.Dispose();
			s.Dispose();
			p.Dispose();
		}

		/// <summary>
		/// Maps a time to a pixel with 12 px margins on each side, using integer division that
		/// truncates. Example: Width 336 gives wpix 312; for a span of 8–23 (900 min), 12:30 gives
		/// tm 270, 270*312/900 = 93, which returns 105. Times outside the span clamp to the edges.
		/// </summary>
		private int GetXPos (int hours, int minutes)
		{
			int wpix = Width - 24;
			int l = EndHour - StartHour;
			int tm = (hours - StartHour) * 60 + minutes;
			int x = (tm * wpix) / (l * 60);
			if (x < 0) x = 0;
			if (x > wpix) x = wpix;
			return x + 12;
		}

		/// <summary>
		/// The inverse of GetXPos, rounded to the nearest quarter hour by adding 7 and dividing by
		/// 15. Example: x=105 gives 93*900/312 = 268, plus 480 = 748, then (748+7)/15 = 50, so 750
		/// min, which is 12:30.
		/// </summary>
		private TimeSpan GetTimeSpan(int XPos)
		{
			if (XPos < 12)
				return new TimeSpan(StartHour, 0, 0);
			if (XPos > (Width - 12))
				return new TimeSpan(EndHour, 0, 0);
			XPos -= 12;
			int l = EndHour - StartHour;
			int wpix = Width - 24;
			int tm = (XPos * l * 60) / wpix;
			tm += StartHour * 60;
			tm = 15 * ((tm + 7) / 15);
			return new TimeSpan(0, tm, 0);
		}

		private int GetXPos(TimeSpan theTime)
		{
			// Uses only the Hours and Minutes parts; days and seconds are ignored.
			return GetXPos(theTime.Hours, theTime.Minutes);
		}

		/// <summary>
		/// A left click sets the start and a right click sets the end; the swap keeps start &lt;=
		/// end. Check, the repaint and TimesChanged run for any button, including ones that change
		/// nothing.
		/// </summary>
		private void CWTimeRangeControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (fReadOnly) return;
			if (e.Button == MouseButtons.Left)
				Bar.StartTime = GetTimeSpan(e.X);
			if (e.Button == MouseButtons.Right)
				Bar.EndTime = GetTimeSpan(e.X);
			if (Bar.StartTime > Bar.EndTime)
			{
				TimeSpan tempTm = Bar.EndTime;
				Bar.EndTime = Bar.StartTime;
				Bar.StartTime = tempTm;
			}
			Check();
			Invalidate();
			if (TimesChangedEvent != null)
				TimesChangedEvent(this, new System.EventArgs());
		}

		#region Public Functions
		public double GetNumHours()
		{
			// Example: 9:00–17:00 gives 8.0.
			return (Bar.EndTime - Bar.StartTime).TotalHours;
		}

		#endregion
	}
}
