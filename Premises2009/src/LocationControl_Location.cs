/*
 * One location's row of the time line. The location's name fills the 196 pixels at the left; to
 * the right the row shows the time line's span, with its closures and bookings placed through
 * TimeLineView.GetTimePoint, so x in the row is x on the time line. A click on the name raises
 * Progress (Expand on a double click); a right click on the span raises BookingContext,
 * ClosureContext or FreeTimeContext for what lies under the mouse.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Premises2009
{
	public class LocationControl_Location : LocationControl
	{
		// Width of the name area; the time line's span starts here.
		private const int NameWidth = 196;

		private LocationData location;
		private LocationClosureDataCollection closures = new LocationClosureDataCollection();
		private BookingDataCollection bookings = new BookingDataCollection();

		public LocationControl_Location(LocationData Location, int width, TimeLineView timeLine, ViewData view)
		{
			location = Location;
			theTimeLine = timeLine;
			Width = width;
			backBrush = CreateBrush(view.LocationColor, Height, true);
			emptyBrush = CreateBrush(view.FreeTimeColor, Height, true);
			this.Paint += new PaintEventHandler(this.LocationControl_Location_Paint);
			this.MouseDown += new MouseEventHandler(this.LocationControl_Location_MouseDown);
			LoadClosures();
		}

		public int GetHeight()
		{
			return Height;
		}

		/// <summary>
		/// Loads the location's closures and bookings in the time line's span. The time line calls
		/// it whenever its span changes.
		/// </summary>
		public void LoadClosures()
		{
			closures.GetSubSet(location, theTimeLine.useStartDateTime, theTimeLine.useEndDateTime, theTimeLine.GetMinClosurePeriod());

			LocationDataCollection locations = new LocationDataCollection();
			locations.Add(location);
			bookings.Load(theTimeLine.useStartDateTime, theTimeLine.useEndDateTime, locations);
		}

		// The closure's part of one day: the whole day, or the closure's times on that day.
		private Rectangle GetClosureRect(LocationClosureData closure, DateTime day)
		{
			int left = theTimeLine.GetTimePoint(day + closure.StartDate.TimeOfDay);
			int right;
			if (closure.AllDay)
				right = theTimeLine.GetTimePoint(day.AddDays(1));
			else
				right = theTimeLine.GetTimePoint(day + closure.EndDate.TimeOfDay);
			return new Rectangle(left, 0, right - left, Height);
		}

		private Rectangle GetBookingRect(BookingData booking)
		{
			int left = theTimeLine.GetTimePoint(booking.BookingStart);
			int right = theTimeLine.GetTimePoint(booking.BookingEnd);
			return new Rectangle(left, 8, right - left, Height - 17);
		}

		private LocationClosureData GetClosureAt(int x, int y)
		{
			DateTime start = theTimeLine.useStartDateTime;
			for (DateTime day = start.Date; day < theTimeLine.useEndDateTime; day = day.AddDays(1))
			{
				for (int i = 0; i < closures.Count; i++)
				{
					if (closures[i].IsInRange(day) && GetClosureRect(closures[i], day).Contains(x, y))
						return closures[i];
				}
			}
			return null;
		}

		private BookingData GetBookingAt(int x, int y)
		{
			for (int i = 0; i < bookings.Count; i++)
			{
				if (GetBookingRect(bookings[i]).Contains(x, y))
					return bookings[i];
			}
			return null;
		}

		private void LocationControl_Location_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Font font = new Font("Arial", 8);
			Font fontname = new Font("Arial", 10, FontStyle.Bold);
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;

			// free time
			g.FillRectangle(emptyBrush, NameWidth, 0, Width - NameWidth, Height);

			// closures, day by day
			DateTime start = theTimeLine.useStartDateTime;
			for (DateTime day = start.Date; day < theTimeLine.useEndDateTime; day = day.AddDays(1))
			{
				for (int i = 0; i < closures.Count; i++)
				{
					if (!closures[i].IsInRange(day))
						continue;
					Rectangle r = GetClosureRect(closures[i], day);
					g.FillRectangle(new SolidBrush(closures[i].colorA0), r);
					g.DrawString(closures[i].Name, font, Brushes.Black, r, format);
				}
			}

			// the span's lines, as in the time line's header
			Pen majorpen = new Pen(Color.DarkSlateGray, 2);
			Pen minorpen = new Pen(Color.DarkSlateGray, 1);
			minorpen.DashStyle = DashStyle.Dash;
			for (int a = 0; a < linesArray.Count; a++)
			{
				LineDetails detail = (LineDetails)linesArray[a];
				g.DrawLine(detail.IsMajor ? majorpen : minorpen, detail.xpos, 0, detail.xpos, Height);
			}

			// bookings
			for (int i = 0; i < bookings.Count; i++)
			{
				Rectangle r = GetBookingRect(bookings[i]);
				g.FillRectangle(new SolidBrush(bookings[i].GetBarColor()), r);
				g.DrawRectangle(Pens.Black, r);
				g.DrawString(bookings[i].GetParam("Customer.Name"), font, Brushes.Black, r, format);
			}

			// the name area, last so that nothing starting before the span covers it
			Rectangle rname = new Rectangle(0, 0, NameWidth, Height);
			g.FillRectangle(backBrush, rname);
			g.DrawString(location.Name, fontname, Brushes.Black, rname, format);
		}

		private void LocationControl_Location_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.X < NameWidth)
			{
				if (e.Clicks > 1)
					CreateAction(LocationEventActionType.Expand, e.X, e.Y, location, null);
				else
					CreateAction(LocationEventActionType.Progress, e.X, e.Y, location, null);
				return;
			}

			if (e.Button != MouseButtons.Right)
				return;

			BookingData booking = GetBookingAt(e.X, e.Y);
			if (booking != null)
			{
				CreateAction(LocationEventActionType.BookingContext, e.X, e.Y, location, booking);
				return;
			}

			LocationClosureData closure = GetClosureAt(e.X, e.Y);
			if (closure != null)
				CreateAction(LocationEventActionType.ClosureContext, e.X, e.Y, location, closure);
			else
				CreateAction(LocationEventActionType.FreeTimeContext, e.X, e.Y, location, null);
		}
	}
}
