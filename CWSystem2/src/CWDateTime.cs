/*
 * Date and time helpers, including the UnassignedDate sentinel that the database getters return
 * when a value is missing or unreadable.
 */
using System;

namespace CWSystem2
{
	public class CWDateTime
	{
		public CWDateTime()
		{
		}

		public static System.DateTime UnassignedDate = new DateTime(9999, 1, 1, 1, 1, 1);

		public static string ShowTime(System.TimeSpan ts)
		{
			return ShowTime(ts, false);
		}

		/// <summary>
		/// Hours include whole days, so 1 day 2 hours 5 minutes shows as "26:05"; the hours can run
		/// past two digits.
		/// </summary>
		public static string ShowTime(System.TimeSpan ts, bool ShowSeconds)
		{
			int Hours = ts.Hours + ts.Days * 24;
			string time="";
			if (Hours < 10) time += "0";
			time += Hours.ToString() + ":";
			if (ts.Minutes < 10) time+= "0";
			time+=ts.Minutes.ToString();
			if (ShowSeconds)
			{
				time += ":";
				if (ts.Seconds < 10) time+= "0";
				time+=ts.Seconds.ToString();
			}
			return time;
		}

		public int GetWeekNoFromDate(DateTime theDate, DateTime StartOfYear)
		{
			TimeSpan ts = theDate - StartOfYear;
			// Days 0 to 6 fall in week 1, and day 7 starts week 2.
			return 1 + ts.Days/7;
		}

		public static TimeSpan MultiplyByScalar(TimeSpan ts, int scalar)
		{
			return new TimeSpan(ts.Ticks * scalar);
		}



	}
}
