/*
 * The days of the week something applies to, stored as seven characters in Sunday to Saturday
 * order: the day's letter of "SMTWTFS" when the day is set, '-' when it is not, so "SMTWTFS" is
 * every day and "-MTWTF-" the working week. Any other character reads as not set. As a data item
 * it answers FriendlyString and each day's name (Yes/No) through GetParam.
 */
using System;
using System.Text;
using CWSystem2;

namespace GarleLia
{
	public class CWWeekdayFlags : CWTabDropTreeData
	{
		private const string DayLetters = "SMTWTFS";
		private const char NotSet = '-';

		/// <summary>
		/// Indexed by (int)DayOfWeek, Sunday = 0.
		/// </summary>
		private bool[] days = new bool[7];

		public CWWeekdayFlags(string days)
		{
			for (int i = 0; i < 7; i++)
				this.days[i] = (days != null) && (i < days.Length) && (char.ToUpper(days[i]) == DayLetters[i]);
		}

		public bool Sunday { get { return days[0]; } set { days[0] = value; } }
		public bool Monday { get { return days[1]; } set { days[1] = value; } }
		public bool Tuesday { get { return days[2]; } set { days[2] = value; } }
		public bool Wednesday { get { return days[3]; } set { days[3] = value; } }
		public bool Thursday { get { return days[4]; } set { days[4] = value; } }
		public bool Friday { get { return days[5]; } set { days[5] = value; } }
		public bool Saturday { get { return days[6]; } set { days[6] = value; } }

		public bool AllDaysSet
		{
			get { return Array.IndexOf(days, false) == -1; }
		}

		public bool IsDaySet(int Day)
		{
			return days[Day];
		}

		public bool IsDaySet(DayOfWeek Day)
		{
			return days[(int)Day];
		}

		public bool IsDaySet(DateTime Date)
		{
			return days[(int)Date.DayOfWeek];
		}

		public string ToDatabaseString()
		{
			StringBuilder text = new StringBuilder(7);
			for (int i = 0; i < 7; i++)
				text.Append(days[i] ? DayLetters[i] : NotSet);
			return text.ToString();
		}

		/// <summary>
		/// "Every day", "No days", or the days set, Monday first, as "Mon, Wed, Sun".
		/// </summary>
		public string ToFriendlyString()
		{
			if (AllDaysSet) return "Every day";
			StringBuilder text = new StringBuilder();
			for (int n = 1; n <= 7; n++)
			{
				int i = n % 7;
				if (!days[i]) continue;
				if (text.Length > 0) text.Append(", ");
				text.Append(((DayOfWeek)i).ToString().Substring(0, 3));
			}
			return (text.Length == 0) ? "No days" : text.ToString();
		}

		protected override string DoGetParam(string ParamName)
		{
			if (ParamName == "FriendlyString") return ToFriendlyString();
			int day = Array.IndexOf(Enum.GetNames(typeof(DayOfWeek)), ParamName);
			if (day != -1) return CWString2.BoolToYesNo(days[day]);
			return base.DoGetParam(ParamName);
		}
	}
}
