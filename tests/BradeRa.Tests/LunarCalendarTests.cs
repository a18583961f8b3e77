/*
 * Checks ChsLunisolarCalendar against known dates, and the day grid's lunar text and colouring as
 * DayInfoList fills it. Lunar builds a fresh converter for each date, so each assertion reads the
 * fields of a single DoConvertSolarToLunar call. The grid test reads DayInfoList's private days
 * array and DayInfoBase's textColor by reflection, and reads the static text tables directly.
 */
using System;
using System.Reflection;
using BradeRa;
using Xunit;

namespace BradeRa.Tests
{
	public class LunarCalendarTests : Running
	{
		private static ChsLunisolarCalendar Lunar(int year, int month, int day)
		{
			ChsLunisolarCalendar lunar = new ChsLunisolarCalendar();
			lunar.DoConvertSolarToLunar(year, month, day);
			return lunar;
		}

		[Fact]
		public void GridShowsLunarDaysTermsMonthStartsAndRedHolidays()
		{
			// January 2026 starts on a Thursday, column 4 of row 1.
			Days.Fill42DayCells(2026, 1, 1);
			// Maps a day of January 2026 to its row and column: the 1st sits at (1, 4), and day 26
			// gives ((26 + 3) / 7 + 1, (26 + 3) % 7) = (5, 1).
			Func<int, int[]> cell = day => new int[] { (day + 3) / 7 + 1, (day + 3) % 7 };
			DayInfoBase[,] days = (DayInfoBase[,])typeof(DayInfoList).GetField("days", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Days);
			FieldInfo color = typeof(DayInfoBase).GetField("textColor", BindingFlags.Instance | BindingFlags.NonPublic);
			// Each case holds day, text below the number, and red or not: a plain lunar day, a
			// solar term replacing the lunar day, a month's first day showing the month name, and
			// a holiday in red.
			foreach (object[] expected in new object[][] {
				new object[] { 2, "十四", false }, new object[] { 5, "小寒", false },
				new object[] { 19, "腊月", false }, new object[] { 26, "腊八", true } })
			{
				int[] rc = cell((int)expected[0]);
				Assert.Equal(expected[0] + "\n" + expected[1], DayInfoBase.blankDayText[rc[0], rc[1]]);
				Assert.Equal((bool)expected[2], color.GetValue(days[rc[0], rc[1]]).ToString() == "red");
			}
			Assert.StartsWith("农历乙巳 【蛇】 年 腊月初八 腊八", DayInfoBase.lunarDayTitleText[cell(26)[0], cell(26)[1]]);
		}

		[Fact]
		public void LeapMonthIsNamedWithRunAndHasNoHolidays()
		{
			// 2025 has a leap sixth month from 25 July to 22 August; the framework counts it as
			// month 7, and the converter names it 闰六月.
			Assert.Equal("闰六月初一", Lunar(2025, 7, 25).LunarMonthName + Lunar(2025, 7, 25).LunarDayName);
			Assert.Equal("闰六月廿九", Lunar(2025, 8, 22).LunarMonthName + Lunar(2025, 8, 22).LunarDayName);
			Assert.Equal("七月初一", Lunar(2025, 8, 23).LunarMonthName + Lunar(2025, 8, 23).LunarDayName);
			Assert.Equal("六月初一", Lunar(2025, 6, 25).LunarMonthName + Lunar(2025, 6, 25).LunarDayName);
			// A day in the leap month gets no holiday.
			Assert.Null(Lunar(2025, 8, 8).HolidayNameOfLunarYear);
		}

		[Fact]
		public void YearNameChangesAtLunarNewYearAfterA29DayLastMonth()
		{
			// 腊月 of 乙巳 has 29 days, so 除夕 is found on 廿九 by comparing the day with daysInMonth
			// rather than with 30.
			ChsLunisolarCalendar eve = Lunar(2026, 2, 16);
			Assert.Equal(new[] { "乙巳", "蛇", "腊月", "廿九", "除夕" }, new[] { eve.StemBranchNameOfLunarYear, eve.AnimalNameOfLunarYear, eve.LunarMonthName, eve.LunarDayName, eve.HolidayNameOfLunarYear });
			ChsLunisolarCalendar newYear = Lunar(2026, 2, 17);
			Assert.Equal(new[] { "丙午", "马", "正月", "初一", "春节" }, new[] { newYear.StemBranchNameOfLunarYear, newYear.AnimalNameOfLunarYear, newYear.LunarMonthName, newYear.LunarDayName, newYear.HolidayNameOfLunarYear });
			Assert.Null(Lunar(2026, 2, 15).HolidayNameOfLunarYear);
		}

		[Theory]
		[InlineData(2024, 1, 6, "小寒")]
		[InlineData(2025, 2, 3, "立春")]
		[InlineData(2026, 2, 4, "立春")]
		[InlineData(2026, 6, 5, "芒种")]
		[InlineData(2026, 12, 22, "冬至")]
		public void SolarTermFallsOnItsPublishedDayOnly(int year, int month, int day, string term)
		{
			DateTime date = new DateTime(year, month, day);
			// The days on either side are checked too, so the term must be found on exactly one
			// day.
			Assert.Null(Lunar(date.AddDays(-1).Year, date.AddDays(-1).Month, date.AddDays(-1).Day).SolarTermName);
			Assert.Equal(term, Lunar(year, month, day).SolarTermName);
			Assert.Null(Lunar(date.AddDays(1).Year, date.AddDays(1).Month, date.AddDays(1).Day).SolarTermName);
		}

		[Fact]
		public void DaysBeforeTheFrameworkRangeBelongToLunar1900()
		{
			// 1 January 1901 is 49 days before the 19 February minimum, more than 30, so it falls
			// in 冬月 on day 60 − 49 = 11.
			ChsLunisolarCalendar first = Lunar(1901, 1, 1);
			Assert.Equal(new[] { "庚子", "鼠", "冬月", "十一" }, new[] { first.StemBranchNameOfLunarYear, first.AnimalNameOfLunarYear, first.LunarMonthName, first.LunarDayName });
			// 20 January is 30 days before, the last 腊月 case, giving day 31 − 30 = 1.
			Assert.Equal("腊月初一", Lunar(1901, 1, 20).LunarMonthName + Lunar(1901, 1, 20).LunarDayName);
			Assert.Equal("腊八", Lunar(1901, 1, 27).HolidayNameOfLunarYear);
			// 18 February is 1 day before: day 30 of a 30-day 腊月, hence 除夕 on 三十.
			Assert.Equal("除夕", Lunar(1901, 2, 18).HolidayNameOfLunarYear);
			Assert.Equal("三十", Lunar(1901, 2, 18).LunarDayName);
			Assert.Equal("辛丑春节", Lunar(1901, 2, 19).StemBranchNameOfLunarYear + Lunar(1901, 2, 19).HolidayNameOfLunarYear);
		}
	}
}
