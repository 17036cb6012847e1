/*
 * Holds one location's column in the diary view: its closures for the displayed dates, its drawing
 * rectangle and two pairs of shaded colours. SetDates must fill the closures before hitTime is
 * set, because setting hitTime picks the selected closure from that list.
 */
using System.Drawing;
using System;

namespace Premises2009
{
	/// <summary>
	/// Summary description for DiaryLocationData.
	/// </summary>
	public class DiaryLocationData
	{
		public LocationData Location;
		public LocationClosureData SelectedClosure;
		public LocationClosureDataCollection closures;
		
		public Color colorA0 = Color.FromArgb (0x7F, 0x7F, 0xFF); // 127, 127, 255
		public Color colorA1 = Color.FromArgb (0xF0, 0xF0, 0xFF); // 240, 240, 255
		public Color colorB0 = Color.FromArgb (0xA9, 0xA9, 0xA9); // 169, 169, 169;
		public Color colorB1 = Color.FromArgb (0xFA, 0xFA, 0xFA);  // 250, 250, 250

		
		private TimeSpan fhitTime = new TimeSpan (0,0,0);

		/// <summary>
		/// Setting the time turns it into minutes after DiaryDate and selects the last closure
		/// whose range contains that moment, or null if none does.
		/// </summary>
		public TimeSpan hitTime
		{
			get {return fhitTime;}
			set {fhitTime = value; SelectedClosure = null;
					if (closures != null)
						for (int i = 0; i < closures.Count; i++)
						{
							if (closures[i].IsInRange (DiaryDate.AddMinutes (fhitTime.TotalMinutes)))
								SelectedClosure = closures[i];
						}
			}
		}

		public Rectangle diaryRect = new Rectangle (0, 0, 0, 0);
		public DateTime DiaryDate = DateTime.Today;
		
		public DiaryLocationData()
		{
			Location = MainForm.DataSystem.CreateLocationData ();
			closures = new LocationClosureDataCollection ();
		}

		public DiaryLocationData(LocationData Location, ViewData view)
		{
			closures = new LocationClosureDataCollection ();
			this.Location = Location;
		}

		public void SetDates(DateTime startDate, DateTime endDate)
		{
			DiaryDate = startDate.Date;
			closures.GetSubSet (Location, startDate, endDate);
		}

		public void ResetColors()
		{
			colorA0 = Color.FromArgb (0x7F, 0x7F, 0xFF); // 127, 127, 255
			colorA1 = Color.FromArgb (0xF0, 0xF0, 0xFF); // 240, 240, 255
			colorB0 = Color.FromArgb (0xA9, 0xA9, 0xA9); // 169, 169, 169;
			colorB1 = Color.FromArgb (0xFA, 0xFA, 0xFA);  // 250, 250, 250
		}

		public void SetColorBaseA(Color baseColor)
		{
			// Each channel is halved and raised by 128 for the darker shade, and divided by 16 and
			// raised by 240 for the pale one, so the shades stay within 128-255 and 240-255. A
			// base of (200, 100, 0) gives (228, 178, 128) and (252, 246, 240).
			colorA0 = Color.FromArgb (128 + (baseColor.R / 2), 128 + (baseColor.G / 2), 128 + (baseColor.B / 2));
			colorA1 = Color.FromArgb (240 + (baseColor.R / 16), 240 + (baseColor.G / 16), 240 + (baseColor.B / 16));
		}

		public void SetColorBaseB(Color baseColor)
		{
			colorB0 = Color.FromArgb (128 + (baseColor.R / 2), 128 + (baseColor.G / 2), 128 + (baseColor.B / 2));
			colorB1 = Color.FromArgb (240 + (baseColor.R / 16), 240 + (baseColor.G / 16), 240 + (baseColor.B / 16));
		}
	}
}
