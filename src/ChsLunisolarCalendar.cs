using System;
using System.Globalization;

namespace BradeRa
{
	/// <summary>
	/// Gives one solar date its lunar date, the lunar year's name and animal, the solar term and
	/// the lunar holiday of the day, on top of the framework's ChineseLunisolarCalendar.
	/// </summary>
	public class ChsLunisolarCalendar
	{
		private static readonly ChineseLunisolarCalendar calendar = new ChineseLunisolarCalendar();

		private static readonly string[] stems = { "甲", "乙", "丙", "丁", "戊", "己", "庚", "辛", "壬", "癸" };
		private static readonly string[] branches = { "子", "丑", "寅", "卯", "辰", "巳", "午", "未", "申", "酉", "戌", "亥" };
		private static readonly string[] animals = { "鼠", "牛", "虎", "兔", "龙", "蛇", "马", "羊", "猴", "鸡", "狗", "猪" };
		private static readonly string[] digits = { "", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };
		private static readonly string[] monthNames = { "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };

		/// <summary>
		/// One name a 15 degree step of the Sun's apparent longitude, from 春分 at 0 degrees.
		/// </summary>
		private static readonly string[] solarTerms = {
			"春分", "清明", "谷雨", "立夏", "小满", "芒种", "夏至", "小暑", "大暑", "立秋", "处暑", "白露",
			"秋分", "寒露", "霜降", "立冬", "小雪", "大雪", "冬至", "小寒", "大寒", "立春", "雨水", "惊蛰" };

		public int IntLunarDay;
		public string LunarDayName;
		public string LunarMonthName;
		public string SolarTermName;
		public string HolidayNameOfLunarYear;
		public string StemBranchNameOfLunarYear;
		public string AnimalNameOfLunarYear;

		public void DoConvertSolarToLunar( int iSYear, int iSMonth, int iSDay )
		{
			DateTime dt = new DateTime( iSYear, iSMonth, iSDay );
			int lunarYear, month, daysInMonth;
			bool leap = false;

			if ( dt < calendar.MinSupportedDateTime )
			{
				// The calendar starts at 正月初一 of 1901 (1901-02-19). The days before belong to
				// lunar 1900: 腊月 has 30 days from 1901-01-20, 冬月 29 days from 1900-12-22.
				int before = ( calendar.MinSupportedDateTime.Date - dt ).Days;
				lunarYear = 1900;
				month = before <= 30 ? 12 : 11;
				daysInMonth = before <= 30 ? 30 : 29;
				IntLunarDay = before <= 30 ? 31 - before : 60 - before;
			}
			else
			{
				lunarYear = calendar.GetYear( dt );
				month = calendar.GetMonth( dt );
				IntLunarDay = calendar.GetDayOfMonth( dt );
				daysInMonth = calendar.GetDaysInMonth( lunarYear, month );
				// From the leap month on, the calendar counts one month more than the month's name.
				int leapMonth = calendar.GetLeapMonth( lunarYear );
				if ( leapMonth > 0 && month >= leapMonth )
				{
					leap = ( month == leapMonth );
					month--;
				}
			}

			StemBranchNameOfLunarYear = stems[( lunarYear - 4 ) % 10] + branches[( lunarYear - 4 ) % 12];
			AnimalNameOfLunarYear = animals[( lunarYear - 4 ) % 12];
			LunarMonthName = ( leap ? "闰" : "" ) + monthNames[month - 1] + "月";

			if ( IntLunarDay <= 10 )
				LunarDayName = "初" + digits[IntLunarDay];
			else if ( IntLunarDay < 20 )
				LunarDayName = "十" + digits[IntLunarDay - 10];
			else if ( IntLunarDay == 20 )
				LunarDayName = "二十";
			else if ( IntLunarDay < 30 )
				LunarDayName = "廿" + digits[IntLunarDay - 20];
			else
				LunarDayName = "三十";

			HolidayNameOfLunarYear = leap ? null : HolidayName( month, IntLunarDay, daysInMonth );

			// The term falls on the day, China Standard Time, in which the Sun's longitude
			// crosses a multiple of 15 degrees.
			DateTime start = dt.AddHours( -8 );
			int stepAtStart = (int)( SunLongitude( start ) / 15 );
			int stepAtEnd = (int)( SunLongitude( start.AddDays( 1 ) ) / 15 );
			SolarTermName = stepAtStart != stepAtEnd ? solarTerms[stepAtEnd] : null;
		}

		private static string HolidayName( int month, int day, int daysInMonth )
		{
			if ( month == 1 && day == 1 ) return "春节";
			if ( month == 1 && day == 15 ) return "元宵";
			if ( month == 5 && day == 5 ) return "端午";
			if ( month == 7 && day == 7 ) return "七夕";
			if ( month == 8 && day == 15 ) return "中秋";
			if ( month == 9 && day == 9 ) return "重阳";
			if ( month == 12 && day == 8 ) return "腊八";
			if ( month == 12 && day == daysInMonth ) return "除夕";
			return null;
		}

		/// <summary>
		/// The Sun's apparent ecliptic longitude in degrees, 0 to 360, at a UTC time, by the
		/// low-precision solar formula (about 0.01 degree).
		/// </summary>
		private static double SunLongitude( DateTime utc )
		{
			double t = ( utc - new DateTime( 2000, 1, 1, 12, 0, 0 ) ).TotalDays / 36525.0;
			double rad = Math.PI / 180;
			double meanLongitude = 280.46646 + 36000.76983 * t + 0.0003032 * t * t;
			double meanAnomaly = ( 357.52911 + 35999.05029 * t - 0.0001537 * t * t ) * rad;
			double centre = ( 1.914602 - 0.004817 * t - 0.000014 * t * t ) * Math.Sin( meanAnomaly )
				+ ( 0.019993 - 0.000101 * t ) * Math.Sin( 2 * meanAnomaly )
				+ 0.000289 * Math.Sin( 3 * meanAnomaly );
			double omega = ( 125.04 - 1934.136 * t ) * rad;
			double apparent = meanLongitude + centre - 0.00569 - 0.00478 * Math.Sin( omega );
			apparent %= 360;
			return apparent < 0 ? apparent + 360 : apparent;
		}
	}
}
