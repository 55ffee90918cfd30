using System;
using System.Globalization;

namespace FENLEREN.Infra.Common.Utils
{
	/// <summary>
	/// Solar (Shamsi) dates on System.Globalization.PersianCalendar. Dates are written as
	/// yyyy/MM/dd with ASCII digits, e.g. 1402/03/01 for 22 May 2023.
	/// </summary>
	public static class DateHelper
	{
		private static readonly PersianCalendar _calendar = new PersianCalendar();

		private static readonly string[] _monthNames = new string[]
		{
			"فروردين", "ارديبهشت", "خرداد", "تير", "مرداد", "شهريور",
			"مهر", "آبان", "آذر", "دي", "بهمن", "اسفند"
		};

		// Indexed by System.DayOfWeek (Sunday = 0).
		private static readonly string[] _dayNames = new string[]
		{
			"يكشنبه", "دوشنبه", "سه شنبه", "چهارشنبه", "پنجشنبه", "جمعه", "شنبه"
		};

		public static string ToShortDateString(DateTime date)
		{
			return _calendar.GetYear(date).ToString("0000") + "/" +
				_calendar.GetMonth(date).ToString("00") + "/" +
				_calendar.GetDayOfMonth(date).ToString("00");
		}

		/// <summary>
		/// Weekday, day, month name and year, e.g. "دوشنبه 1 خرداد 1402".
		/// </summary>
		public static string ToLongDateString(DateTime date)
		{
			return GetDayName(date) + " " + _calendar.GetDayOfMonth(date) + " " +
				GetMonthName(date) + " " + _calendar.GetYear(date);
		}

		/// <summary>
		/// True only for a complete, real solar date written yyyy/MM/dd.
		/// </summary>
		public static bool IsValidDate(string date)
		{
			DateTime result;
			return TryParseExact(date, out result);
		}

		/// <summary>
		/// The date (at midnight) of a solar date written yyyy/MM/dd.
		/// </summary>
		public static DateTime Parse(string date)
		{
			DateTime result;
			if (!TryParseExact(date, out result))
				throw new FormatException("Invalid solar date: " + date);
			return result;
		}

		/// <summary>
		/// Reads a typed solar date year/month/day whose month and day have one or two digits and
		/// whose year has four digits, or two that are taken in the century nearest to this year
		/// ("02/3/1" gives 1402/03/01). Blanks around each part, as a half-filled mask leaves them,
		/// are ignored.
		/// </summary>
		public static ValidDateHolder ValidateDate(string date)
		{
			if (date != null)
			{
				string[] parts = date.Split('/');
				if (parts.Length == 3)
				{
					string year = parts[0].Trim(), month = parts[1].Trim(), day = parts[2].Trim();
					DateTime result;
					if ((year.Length == 4 || year.Length == 2) && IsDigits(year, 1, 4) &&
						IsDigits(month, 1, 2) && IsDigits(day, 1, 2))
					{
						int y = int.Parse(year);
						if (year.Length == 2)
							y = ToFourDigitYear(y);
						if (TryToDateTime(y, int.Parse(month), int.Parse(day), out result))
							return new ValidDateHolder(true, ToShortDateString(result));
					}
				}
			}
			return new ValidDateHolder(false, "");
		}

		/// <summary>
		/// The date of a solar year, month and day. A day past the end of the month is taken as
		/// the month's last day, so 31 Shahrivar moved to Mehr gives 30 Mehr.
		/// </summary>
		public static DateTime ToDateTime(int year, int month, int day)
		{
			int days = _calendar.GetDaysInMonth(year, month);
			if (day > days)
				day = days;
			return _calendar.ToDateTime(year, month, day, 0, 0, 0, 0);
		}

		public static int GetYear(DateTime date)
		{
			return _calendar.GetYear(date);
		}

		public static int GetMonth(DateTime date)
		{
			return _calendar.GetMonth(date);
		}

		public static int GetDayOfMonth(DateTime date)
		{
			return _calendar.GetDayOfMonth(date);
		}

		public static string GetMonthName(DateTime date)
		{
			return _monthNames[_calendar.GetMonth(date) - 1];
		}

		public static DayOfWeek GetDayOfWeek(DateTime date)
		{
			return _calendar.GetDayOfWeek(date);
		}

		public static int GetDaysInMonth(int year, int month)
		{
			return _calendar.GetDaysInMonth(year, month);
		}

		public static bool IsLeapYear(int year)
		{
			return _calendar.IsLeapYear(year);
		}

		private static string GetDayName(DateTime date)
		{
			return _dayNames[(int)_calendar.GetDayOfWeek(date)];
		}

		private static bool TryParseExact(string date, out DateTime result)
		{
			result = DateTime.MinValue;
			if (date == null)
				return false;
			date = date.Trim();
			if (date.Length != 10 || date[4] != '/' || date[7] != '/' ||
				!IsDigits(date.Substring(0, 4), 4, 4) || !IsDigits(date.Substring(5, 2), 2, 2) ||
				!IsDigits(date.Substring(8, 2), 2, 2))
				return false;
			return TryToDateTime(int.Parse(date.Substring(0, 4)), int.Parse(date.Substring(5, 2)),
				int.Parse(date.Substring(8, 2)), out result);
		}

		private static bool TryToDateTime(int year, int month, int day, out DateTime result)
		{
			result = DateTime.MinValue;
			if (year < 1 || year > _calendar.GetYear(_calendar.MaxSupportedDateTime) ||
				month < 1 || month > 12 || day < 1)
				return false;
			try
			{
				if (day > _calendar.GetDaysInMonth(year, month))
					return false;
				result = _calendar.ToDateTime(year, month, day, 0, 0, 0, 0);
				return true;
			}
			catch (ArgumentOutOfRangeException)
			{
				// The last months of the calendar's last year lie past DateTime.MaxValue.
				return false;
			}
		}

		// A two-digit year in the hundred years centred on this solar year.
		private static int ToFourDigitYear(int twoDigitYear)
		{
			int thisYear = _calendar.GetYear(DateTime.Today);
			int year = thisYear - thisYear % 100 + twoDigitYear;
			if (year > thisYear + 50)
				year -= 100;
			else if (year <= thisYear - 50)
				year += 100;
			return year;
		}

		private static bool IsDigits(string text, int minLength, int maxLength)
		{
			if (text.Length < minLength || text.Length > maxLength)
				return false;
			foreach (char c in text)
				if (c < '0' || c > '9')
					return false;
			return true;
		}
	}
}
