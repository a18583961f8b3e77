/*
 * Drives a shown MainForm through its private key, mouse, paint and window-message handlers,
 * inherited from Running, and checks the selected solar date, the labels and the toolbar state
 * after each step. Each test starts with Show to set a known selection, then feeds keys or clicks
 * and compares with AssertShown. The expectations fix how days are clamped to a month's length,
 * how paging wraps at 1901 and 2100, and how focus moves between the day grid and the toolbar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BradeRa;
using Xunit;

namespace BradeRa.Tests
{
	public class CalendarTests : Running
	{
		/// <summary>
		/// The Windows WM_APPCOMMAND message; the command code travels in the high word of lParam.
		/// </summary>
		private const int WM_APPCOMMAND = 0x319;

		[Fact]
		public void OpensOnTodayWithItsLunarTitle()
		{
			DateTime today = DateTime.Today;
			AssertShown(today.Year, today.Month, today.Day);
			ChsLunisolarCalendar lunar = new ChsLunisolarCalendar();
			lunar.DoConvertSolarToLunar(today.Year, today.Month, today.Day);
			Assert.StartsWith("农历" + lunar.StemBranchNameOfLunarYear + " 【" + lunar.AnimalNameOfLunarYear + "】 年 " + lunar.LunarMonthName + lunar.LunarDayName, Text("lblLunarTitle"));
			Assert.False(InToolbar);
		}

		[Fact]
		public void RightFromLastDayAndLeftFromFirstDayChangeMonth()
		{
			Show(2026, 1, 31);
			Key(Keys.Right);
			AssertShown(2026, 2, 1);
			Key(Keys.Left);
			AssertShown(2026, 1, 31);
		}

		[Fact]
		public void HomeAndEndSelectTheMonthsEnds()
		{
			Show(2026, 2, 10);
			Key(Keys.End);
			AssertShown(2026, 2, 28);
			Key(Keys.Home);
			AssertShown(2026, 2, 1);
		}

		[Fact]
		public void UpFromFirstRowEntersToolbarAndDownReturns()
		{
			Show(2026, 12, 3);
			Key(Keys.Up);
			Assert.True(InToolbar);
			Assert.Equal(0, Toolbar.activeBtnIndex);
			// In the toolbar the title shows the lunar month with no day: 1 December 2026 lies in
			// lunar 十月.
			Assert.Equal("农历丙午 【马】 年 十月", Text("lblLunarTitle"));
			// Down from the toolbar is expected to select the month's first day, not the 3rd left
			// before.
			Key(Keys.Down);
			Assert.False(InToolbar);
			AssertShown(2026, 12, 1);
		}

		[Fact]
		public void PagingKeepsTheDayAndWrapsAtTheRangeEnds()
		{
			// PageUp pages forward: 31 January 2024 becomes 29 February, clamped to the leap
			// month's length, and December 2100 wraps to January 1901.
			Show(2024, 1, 31);
			Key(Keys.PageUp);
			AssertShown(2024, 2, 29);
			Show(2100, 12, 15);
			Key(Keys.PageUp);
			AssertShown(1901, 1, 15);
			Key(Keys.PageDown);
			AssertShown(2100, 12, 15);
		}

		[Fact]
		public void RemoteChannelKeysPageFromGridAndToolbar()
		{
			Show(2026, 5, 10);
			// Command 51, channel up, is expected to page forward a month like PageUp.
			Message up = Message.Create(form.Handle, WM_APPCOMMAND, IntPtr.Zero, (IntPtr)(51 << 16));
			Call("WndProc", up);
			AssertShown(2026, 6, 10);
			Show(2026, 5, 1);
			Key(Keys.Up);
			// From the toolbar, channel down (52) is expected to page back a month and return
			// focus to the grid.
			Message down = Message.Create(form.Handle, WM_APPCOMMAND, IntPtr.Zero, (IntPtr)(52 << 16));
			Call("WndProc", down);
			Assert.False(InToolbar);
			AssertShown(2026, 4, 1);
		}

		[Fact]
		public void FourDigitsGoToThatYear()
		{
			Show(2026, 3, 9);
			// Top-row and keypad digits both count; after the fourth digit the year 2030 is taken
			// with month and day kept.
			foreach (Keys digit in new Keys[] { Keys.D2, Keys.D0, Keys.NumPad3, Keys.D0 })
				Key(digit);
			AssertShown(2030, 3, 9);
			foreach (Keys digit in new Keys[] { Keys.D3, Keys.D0, Keys.D0 })
				Key(digit);
			Assert.Equal("300", Text("lblSYear"));
			// The fourth digit of 3000 is refused, leaving 2030 selected.
			Key(Keys.D0);
			AssertShown(2030, 3, 9);
		}

		[Fact]
		public void ToolbarMovesStopsAtEndsAndRunsTodayAndClose()
		{
			Show(2030, 1, 1);
			Key(Keys.Up);
			// Left at index 0 stays at 0; Right then Enter runs button 1, the today button.
			Key(Keys.Left);
			Assert.Equal(0, Toolbar.activeBtnIndex);
			Key(Keys.Right);
			Key(Keys.Enter);
			DateTime today = DateTime.Today;
			AssertShown(today.Year, today.Month, today.Day);
			Assert.False(InToolbar);
			Show(2026, 12, 1);
			Key(Keys.Up);
			// Four Rights from 0 stop at 3, the last index; one Left and Enter then runs button 2,
			// which closes the form.
			foreach (Keys key in new Keys[] { Keys.Right, Keys.Right, Keys.Right, Keys.Right })
				Key(key);
			Assert.Equal(3, Toolbar.activeBtnIndex);
			Key(Keys.Left);
			Key(Keys.Enter);
			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void ClickOnToolbarButtonDoesWhatEnterDoes()
		{
			Show(2030, 1, 1);
			ClickToolbar(1);
			DateTime today = DateTime.Today;
			AssertShown(today.Year, today.Month, today.Day);
		}

		[Fact]
		public void ClickOnDaySelectsItAndOnBlankOrTitleCellNothing()
		{
			// December 2026 starts on a Tuesday: row 1 holds the 1st to the 5th from column 2.
			Show(2026, 12, 20);
			// Row 0 holds titles and row 1 ends with the 5th, so row 2 starts with the 6th in
			// column 0 and column 3 is the 9th.
			ClickCell(2, 3);
			AssertShown(2026, 12, 9);
			Assert.StartsWith("农历丙午 【马】 年 冬月初一", Text("lblLunarTitle"));
			// Cell (1, 0) is blank before the 1st, row 0 holds titles, and (6, 6) lies past the
			// 31st, which ends at row 5, column 4.
			ClickCell(1, 0);
			ClickCell(0, 4);
			ClickCell(6, 6);
			AssertShown(2026, 12, 9);
		}

		[Fact]
		public void PagingIntoAnotherSeasonRepaintsTheTopPanel()
		{
			Show(2026, 4, 1);
			// April and May are expected to paint the top panel's corner in different colours.
			Color spring = TopPanelCorner();
			Key(Keys.PageUp);
			Assert.NotEqual(spring, TopPanelCorner());
		}

		private Color TopPanelCorner()
		{
			using (Bitmap bmp = new Bitmap(100, 100))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				// Calls the Paint handler straight into a 100 by 100 bitmap so the corner pixel
				// can be read back.
				Call("panTop_Paint", form, new PaintEventArgs(g, new Rectangle(0, 0, 100, 100)));
				return bmp.GetPixel(0, 0);
			}
		}

		[Fact]
		public void ConfirmedLookupJumpsToTheDate()
		{
			Show(2026, 12, 14);
			WithDialog<LookupForm>(() => Key(Keys.Control | Keys.D), dialog =>
			{
				SetField(dialog, "txtYear", "2030");
				SetField(dialog, "txtMonth", "2");
				// The 31st does not exist in February 2030, so the lookup is expected to clamp to
				// the 28th.
				SetField(dialog, "txtDay", "31");
				((IButtonControl)dialog.AcceptButton).PerformClick();
			});
			AssertShown(2030, 2, 28);
		}

		[Fact]
		public void CancelledLookupFromToolbarChangesNothing()
		{
			Show(2026, 12, 1);
			Key(Keys.Up);
			// Enter on toolbar button 0 opens the lookup; cancelling it keeps both the date and
			// the toolbar focus.
			WithDialog<LookupForm>(() => Key(Keys.Enter), dialog =>
			{
				SetField(dialog, "txtYear", "2030");
				((IButtonControl)dialog.CancelButton).PerformClick();
			});
			AssertShown(2026, 12, 1);
			Assert.True(InToolbar);
		}

		[Fact]
		public void F1ShowsTheKeys()
		{
			string shown = null;
			WithDialog<HelpForm>(() => Key(Keys.F1), dialog =>
			{
				foreach (Control c in dialog.Controls)
					shown += c.Text;
				((IButtonControl)dialog.AcceptButton).PerformClick();
			});
			Assert.Contains("Ctrl+D", shown);
		}

		[Fact]
		public void EmptyLookupFieldsAndBadYearsFallBack()
		{
			Show(2026, 3, 9);
			// Fill42DayCellsWithFocus takes the raw lookup numbers: day 0 becomes the 1st, year
			// 2400 falls back to the shown year 2026 with the 29th clamped to the 28th, and month
			// 13 falls back to the shown month, February, in 2028, where the 29th fits.
			Days.Fill42DayCellsWithFocus(0, 2, 0);
			AssertShown(2026, 2, 1);
			Days.Fill42DayCellsWithFocus(2400, 2, 29);
			AssertShown(2026, 2, 28);
			Days.Fill42DayCellsWithFocus(2028, 13, 31);
			AssertShown(2028, 2, 29);
		}
	}
}
