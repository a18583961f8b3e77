/*
 * Shows one solar month as a 7-by-7 grid, with weekday titles in row 0 and up to 42 day cells in
 * rows 1 to 6, each labelled with the day number and a lunar name from ChsLunisolarCalendar.
 * DayInfoList owns the cells. It writes each cell's text into static arrays in DayInfoBase, and
 * each cell reads them back by its own row and column when it paints. The list tracks the first,
 * last, active and selected cell, and turns mouse clicks and keys into Select calls that
 * invalidate the changed rectangles and raise BtnSelect. Init must run before anything else,
 * because it sets the shared cell size and builds the grid.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Text;

namespace BradeRa
{
	public abstract class DayInfoBase
	{
		public enum DayState { Normal, Selected }
		public enum DayType { BlankDay, WeekTitle, Weekend, WeekDay }
		public enum DayTextColor { black, red }

		public const int GB2312_CHARSET = 134;
		/// <summary>
		/// Size of a single cell, shared by every cell; Init sets it to one seventh of the
		/// control's width and height, so a 350x280 control gives 50x40 cells.
		/// </summary>
		public static Size	windowSize;

		public int year;
		public int month;
		public int day;

		public static readonly string[] weekDayTitles = { "日", "一", "二", "三", "四", "五", "六" };
		/// <summary>
		/// Indexed [row, col] like the cell grid; null marks a cell with no day, otherwise the
		/// entry holds the day number and lunar text separated by a newline.
		/// </summary>
		public static string[,] blankDayText = new string[7, 7];
		/// <summary>
		/// Full lunar description of each cell, passed out through BtnSelect and LeaveDilEnterTBar;
		/// null for empty cells.
		/// </summary>
		public static string[,] lunarDayTitleText = new string[7, 7];

		protected int	row;
		protected int	col;
		/// <summary>
		/// Top-left pixel of the cell, with X as the left edge and Y as the top edge.
		/// </summary>
		internal Point	location;

		protected DayType	type;
		internal DayTextColor	textColor;
		internal DayState	state;

		/// <summary>
		/// Takes the top before the left, so callers pass the row-derived pixel offset first.
		/// </summary>
		public void SetLocation ( int r, int c, int top, int left )
		{
			location.Y	= top; 
			location.X	= left;
			row			= r;
			col			= c;
		}

		/// <summary>
		/// Fills only the cell background. A normal cell is light gray when its stored date is
		/// today and white otherwise. Empty cells keep year 0, so they never match today.
		/// </summary>
		public virtual void Paint( Graphics gr )
		{
			if (state == DayState.Normal)
			{
				if ( DateTime.Today.Year == year && DateTime.Today.Month == month && DateTime.Today.Day == day )
					gr.FillRectangle ( Brushes.LightGray, new Rectangle ( location, windowSize ) );
				else
					gr.FillRectangle ( Brushes.White, new Rectangle ( location, windowSize ) );
			}
			else
			{
				// A selected cell gets a path gradient from the centre colour out to the surround
				// colour; the path and brush are made on each paint and disposed right after the
				// fill.
				GraphicsPath	path	= new GraphicsPath();
				path.AddRectangle( new Rectangle ( location, windowSize ) );
				PathGradientBrush	brushPath	= new PathGradientBrush( path );
				brushPath.CenterColor	= Color.FromArgb( 255, 154, 205, 50 );
				brushPath.SurroundColors	= new Color[] { Color.FromArgb( 255, 107, 142, 35 ) };
				gr.FillRectangle ( brushPath, new Rectangle ( location, windowSize ) );
				path.Dispose();
				brushPath.Dispose();
			}
		}
	}

	public class WeekDayInfo : DayInfoBase
	{
		public WeekDayInfo()
		{
			type	= DayType.WeekDay;
		}

		public override void Paint( Graphics gr )
		{
			base.Paint ( gr );
		}
	}

	public class BlankDayInfo : DayInfoBase
	{
		/// <summary>
		/// Font sizes scale with cell height, so a 40-pixel cell gives about 11.56 px for the day
		/// number and 8.26 px for the lunar text.
		/// </summary>
		private static float fFontSizeText120DPI = BlankDayInfo.windowSize.Height / 6.05f;
		private static float fFontSizeNum120DPI = BlankDayInfo.windowSize.Height / 4.32f;
		private static float fFontSizeText96DPI = BlankDayInfo.windowSize.Height / 4.84f;
		private static float fFontSizeNum96DPI = BlankDayInfo.windowSize.Height / 3.46f;
		/// <summary>
		/// Fonts use pixel units, so text follows the cell height rather than the screen DPI; each
		/// cell instance creates its own pair.
		/// </summary>
		private Font	dayNumFont	= new Font (MainForm.GetString("dayListNumFontName"), fFontSizeNum96DPI, FontStyle.Bold, GraphicsUnit.Pixel, GB2312_CHARSET);
		private Font	dayLunarTextFont	= new Font (MainForm.GetString("dayListLunarTextFontName"), fFontSizeText96DPI, FontStyle.Bold, GraphicsUnit.Pixel, GB2312_CHARSET);

		string[] strDayCellTextSplit	= new string[2];
		StringFormat	strFmt	= new StringFormat();

		public BlankDayInfo()
		{
			type					= DayType.BlankDay;
			strFmt.Alignment		= StringAlignment.Center;
		}

		public override void Paint( Graphics gr )
		{
			base.Paint ( gr );		
			if (blankDayText[row, col] != null)
			{
				// Split(null) splits on any whitespace, so the stored "number\ntext" yields the
				// number at [0] and the first word of the lunar text at [1].
				strDayCellTextSplit = blankDayText[row, col].Split(null);
				
				Brush	brush;
				// Text is red for a marked holiday and for the Sunday and Saturday columns (0 and
				// 6).
				if (textColor == DayTextColor.red || col == 0 || col == 6)
					brush = Brushes.Red;
				else
					brush = Brushes.Black;
				
				// With centre alignment the x value is the cell's midline; in a 50x40 cell at
				// (100,40) the number is drawn at (125,44) and the lunar text at (125,62), since
				// 40*4/7 is 22 in integer maths.
				gr.DrawString( strDayCellTextSplit[0], dayNumFont, brush, location.X + windowSize.Width / 2, location.Y + windowSize.Height * 1 / 10, strFmt );
				gr.DrawString( strDayCellTextSplit[1], dayLunarTextFont, brush, location.X + windowSize.Width / 2, location.Y + windowSize.Height * 4 / 7, strFmt );
			}
		}
	}

	public class WeekEndInfo : DayInfoBase
	{
		public WeekEndInfo()
		{
			type	= DayType.Weekend;
		}

		public override void Paint( Graphics gr )
		{
			base.Paint ( gr );
		}
	}

	public class WeekTitleInfo : DayInfoBase
	{
		private static float fFontSizeText96DPI = WeekTitleInfo.windowSize.Height / 4.84f;
		private Font	titleFont = new Font (MainForm.GetString("weekDayFontName"), fFontSizeText96DPI, FontStyle.Bold, GraphicsUnit.Pixel, GB2312_CHARSET);
		private StringFormat	strFmt	= new StringFormat();

		public WeekTitleInfo()
		{
			type			= DayType.WeekTitle;
			strFmt.Alignment	= StringAlignment.Center;
		}

		public override void Paint( Graphics gr )
		{
			base.Paint ( gr );
			// The column alone picks the title, so column 0 is the first entry of weekDayTitles;
			// Sunday and Saturday columns are drawn red.
			gr.DrawString( weekDayTitles[this.col], titleFont, ( this.col == 0 || this.col == 6 ) ? Brushes.Red : Brushes.Black, location.X + windowSize.Width / 2, location.Y + windowSize.Height / 4, strFmt);
		}
	}

	public class DayInfoList
	{
		/// <summary>
		/// Fill42DayCells accepts years 1901 to 2100, and month navigation wraps between those two
		/// ends.
		/// </summary>
		internal const int MIN_GREGORIAN_YEAR = 1900;
		internal const int MAX_GREGORIAN_YEAR = 2100;

		private DayInfoBase	[,]	days;

		private Size		windowSize;
		private Control	ctrl;
		/// <summary>
		/// X holds the row and Y the column, the reverse of a cell's location; it starts at (0,0),
		/// a title cell.
		/// </summary>
		private Point	selected;
		/// <summary>
		/// First and last active positions are the grid cells of day 1 and of the month's last day;
		/// Select refuses anything outside them.
		/// </summary>
		public	int	firstActiveBtnIndexRow;
		public	int	firstActiveBtnIndexCol;
		private int	lastActiveBtnIndexRow;
		private int	lastActiveBtnIndexCol;
		/// <summary>
		/// Keyboard cursor position, moved by the arrow keys and then passed to Select.
		/// </summary>
		public	int	activeBtnIndexRow;
		public	int	activeBtnIndexCol;
		/// <summary>
		/// Year and month on display and the selected day; Fill42DayCells and Select keep them up
		/// to date.
		/// </summary>
		public int	iCurrentSYear					=	DateTime.Today.Year;
		public int	iCurrentSMonth					=	DateTime.Today.Month;
		public int	iCurrentSDay					=	DateTime.Today.Day;
		public string strLunarTitle = null;
		/// <summary>
		/// Filled per day of the month at index 1 to 31, so slot 0 stays null.
		/// </summary>
		ChsLunisolarCalendar	[] chsLunCalArray;
		
		#region LeaveDilEnterTBar

		/// <summary>
		/// 定义 LeaveDilEnterTBar 事件的参数类
		/// </summary>
		public class LeaveDilEnterTBarEventArgs : System.EventArgs
		{
			public readonly Keys KeyCode;
			public readonly int BtnIndexRow;
			public readonly int BtnIndexCol;
			public readonly string LunarTitle;

			public LeaveDilEnterTBarEventArgs ( Keys keyCode, int btnIndexRow, int btnIndexCol, string lunarTitle )
			{
				KeyCode = keyCode;
				BtnIndexRow = btnIndexRow;
				BtnIndexCol = btnIndexCol;
				LunarTitle = lunarTitle;
			}
		}

		//event delegate for LeaveDilEnterTBar
		public delegate void LeaveDilEnterTBarEventHandler ( object sender, LeaveDilEnterTBarEventArgs args );

		public event LeaveDilEnterTBarEventHandler LeaveDilEnterTBar;

		protected virtual void OnLeaveDilEnterTBar ( LeaveDilEnterTBarEventArgs e )
		{
			// Nothing is raised when no handler is attached.
			if ( LeaveDilEnterTBar != null )
				LeaveDilEnterTBar ( this, e );
		}

		public void FireLeaveDilEnterTBarEvent ( Keys keyCode, int btnIndexRow, int btnIndexCol, string lunarTitle )
		{
			LeaveDilEnterTBarEventArgs	args	= new LeaveDilEnterTBarEventArgs ( keyCode, btnIndexRow, btnIndexCol, lunarTitle );
			OnLeaveDilEnterTBar ( args );
		}

		#endregion

		#region BtnSelect

		/// <summary>
		/// 定义 BtnSelect 事件的参数类
		/// </summary>
		public class BtnSelectEventArgs : System.EventArgs
		{
			public readonly int	SolarYear;
			public readonly int	SolarMonth;
			public readonly string LunarDayTitleName;

			public BtnSelectEventArgs ( int solarYear, int solarMonth, string lunarDayTitleName )
			{
				SolarYear = solarYear;
				SolarMonth = solarMonth;
				LunarDayTitleName = lunarDayTitleName;
			}
		}

		//event delegate for BtnSelect
		public delegate void BtnSelectEventHandler ( object sender, BtnSelectEventArgs args );
		
		public event BtnSelectEventHandler BtnSelect;
		
		protected virtual void OnBtnSelect ( BtnSelectEventArgs e )
		{
			// Nothing is raised when no handler is attached.
			if ( BtnSelect != null )
				BtnSelect ( this, e );
		}

		public void FireBtnSelectEvent ( int solarYear, int solarMonth, string lunarDayTitleName )
		{
			BtnSelectEventArgs	args	= new BtnSelectEventArgs ( solarYear, solarMonth, lunarDayTitleName );
			OnBtnSelect ( args );
		}

		#endregion

		#region Method

		public void Init( Control ctrl )
		{
			this.ctrl		= ctrl;
			this.windowSize	= ctrl.Size;
			// The cell size must be known before the first cell is created: the cells' static
			// font sizes are computed from it once.
			DayInfoBase.windowSize	= new Size( windowSize.Width / 7, windowSize.Height / 7 );

			days	= new DayInfoBase[7, 7];
			for ( int i = 0; i < 7; i++ )
				for ( int j = 0; j < 7; j++ )
				{
					// Row 0 holds weekday titles and rows 1 to 6 hold day cells; each cell's pixel
					// position is its row and column times the cell size.
					if ( i == 0 )
						days[i, j]	= new WeekTitleInfo();
					else
						days[i, j]	= new BlankDayInfo();
					days[i, j].SetLocation( i, j, i * DayInfoBase.windowSize.Height, j * DayInfoBase.windowSize.Width );
				}

			// Shows the current month and selects today, which raises BtnSelect once.
			Fill42DayCellsWithFocus ( iCurrentSYear, iCurrentSMonth, iCurrentSDay );
		}

		public void Select( int row, int col )
		{
			// Positions before day 1 or after the last day are ignored. For a 30-day month
			// starting in column 3, day 1 is (1,3) and the last day is (5,4), so (1,2) and (5,5)
			// are rejected.
			if ( row < this.firstActiveBtnIndexRow || row > this.lastActiveBtnIndexRow )
				return;
			if ( ( row == this.firstActiveBtnIndexRow && col < this.firstActiveBtnIndexCol ) || ( row == this.lastActiveBtnIndexRow && col > this.lastActiveBtnIndexCol ) )
				return;

			// The previous selection is cleared and both rectangles are invalidated, so only those
			// two cells repaint.
			days[selected.X, selected.Y].state	= DayInfoBase.DayState.Normal;
			ctrl.Invalidate( new Rectangle( days[selected.X, selected.Y].location, DayInfoBase.windowSize ) );

			days[row, col].state	= DayInfoBase.DayState.Selected;
			ctrl.Invalidate( new Rectangle( days[row, col].location, DayInfoBase.windowSize ) );

			selected.X	= row;
			selected.Y	= col;

			activeBtnIndexCol	= col;
			activeBtnIndexRow	= row;

			// Keeps the day so PageUp and PageDown can carry it to the next month.
			this.iCurrentSDay	=	days[row, col].day;

			FireBtnSelectEvent ( iCurrentSYear, iCurrentSMonth, DayInfoBase.lunarDayTitleText[row, col] );
		}

		public void UnSelect( int row, int col )
		{
			// Clears the highlight only; the selected field still points at this cell.
			days[row, col].state	= DayInfoBase.DayState.Normal;
			ctrl.Invalidate( new Rectangle( days[row, col].location, DayInfoBase.windowSize ) );
		}

		public void Paint( Graphics gr )
		{
			// Clears the whole control first, then each cell repaints its own background and text.
			gr.FillRectangle( Brushes.White, new Rectangle ( new Point( 0, 0 ), windowSize ) );
			for(int i = 0; i < 7; i++)
				for(int j = 0; j < 7; j++)
					days[i, j].Paint( gr );
		}

		/// <summary>
		/// Linear scan of all 49 cells; the first rectangle containing the point wins, and points
		/// in the leftover edge strip return false.
		/// </summary>
		private bool FindControlColRow(int x, int y, ref int col, ref int row)
		{
			for (int i = 0; i < 7; i++)
				for (int j = 0; j < 7; j++)
				{
					Rectangle	rect	= new Rectangle( days[i, j].location, DayInfoBase.windowSize );
					if ( rect.Contains ( x, y ) )
					{
						row	= i;
						col	= j;
						return true;
					}
				}
			return false;
		}

		public void MouseDown( MouseEventArgs e )
		{
			int	x	= 0;
			int	y	= 0;

			// FindControlColRow writes the column into x and the row into y, so Select receives
			// them as (y, x).
			if ( FindControlColRow ( e.X, e.Y, ref x, ref y ) )
				Select( y, x );
		}

		public void OnInput( Keys	keyCode )
		{
			switch (keyCode)
			{
				// Enter reselects the active cell and raises BtnSelect again; keys without a case
				// are ignored.
				case Keys.Enter:
				{
					Select ( this.activeBtnIndexRow, this.activeBtnIndexCol );
					break;
				}
				case Keys.Up:
				{
					this.OnInputKeyUp ();
					break;
				}
				case Keys.Down:
				{
					this.OnInputKeyDown ();
					break;
				}
				case Keys.Left:
				{
					this.OnInputKeyLeft ( iCurrentSYear, iCurrentSMonth, iCurrentSDay );
					break;
				}
				case Keys.Right:
				{
					this.OnInputKeyRight( iCurrentSYear, iCurrentSMonth, iCurrentSDay );
					break;
				}
				case Keys.PageUp:
				{
					this.OnInputKeyPageUp( iCurrentSYear, iCurrentSMonth, iCurrentSDay );
					break;
				}
				case Keys.PageDown:
				{
					this.OnInputKeyPageDown( iCurrentSYear, iCurrentSMonth, iCurrentSDay );
					break;
				}
				case Keys.Home:
				{
					Select ( this.firstActiveBtnIndexRow, this.firstActiveBtnIndexCol );
					break;
				}
				case Keys.End:
				{
					Select ( this.lastActiveBtnIndexRow, this.lastActiveBtnIndexCol );
					break;
				}
			}
		}

		/// <summary>
		/// On day 1's row the highlight is removed and LeaveDilEnterTBar reports day 1's position
		/// and lunar text, with no new selection. In the next row, columns left of day 1 jump to
		/// day 1; otherwise the cursor moves up one row, seven days back.
		/// </summary>
		public void OnInputKeyUp()
		{
			if (this.activeBtnIndexRow == this.firstActiveBtnIndexRow)
			{
				this.UnSelect( this.activeBtnIndexRow, this.activeBtnIndexCol );
				FireLeaveDilEnterTBarEvent ( Keys.Up, this.firstActiveBtnIndexRow, this.firstActiveBtnIndexCol, DayInfoBase.lunarDayTitleText[this.firstActiveBtnIndexRow, this.firstActiveBtnIndexCol] );
				return;
			}
			else if ( this.activeBtnIndexRow - this.firstActiveBtnIndexRow == 1 && this.activeBtnIndexCol < this.firstActiveBtnIndexCol )
			{
				this.activeBtnIndexRow = this.firstActiveBtnIndexRow;
				this.activeBtnIndexCol = this.firstActiveBtnIndexCol;
			}
			else
				this.activeBtnIndexRow--;

			Select ( this.activeBtnIndexRow, this.activeBtnIndexCol );
		}

		public void OnInputKeyDown()
		{
			// Stops on the last row without raising any event; in the row above it, columns past
			// the last day jump to the last day.
			if (this.activeBtnIndexRow == this.lastActiveBtnIndexRow)
				return;
			else if ( this.lastActiveBtnIndexRow - this.activeBtnIndexRow == 1 && this.activeBtnIndexCol > this.lastActiveBtnIndexCol )
			{
				this.activeBtnIndexRow = this.lastActiveBtnIndexRow;
				this.activeBtnIndexCol = this.lastActiveBtnIndexCol;
			}
			else
				this.activeBtnIndexRow++;

			Select ( this.activeBtnIndexRow, this.activeBtnIndexCol );
		}

		public void OnInputKeyLeft(int iSY, int iSM, int iSD)
		{
			// Left from day 1 loads the previous month and puts the cursor on its last day.
			// January 1901 wraps to December 2100 because year 1900 is replaced by the maximum.
			if (this.activeBtnIndexCol == this.firstActiveBtnIndexCol &&  this.activeBtnIndexRow == this.firstActiveBtnIndexRow )
			{
				int iCS_Year	= iSY, iCS_Month = iSM;
				if (iCS_Month == 1)
				{
					iCS_Month	= 12;
					iCS_Year--;
					if ( iCS_Year == MIN_GREGORIAN_YEAR )
						iCS_Year = MAX_GREGORIAN_YEAR;
				}
				else
					iCS_Month--;
				Fill42DayCells ( iCS_Year, iCS_Month, 1 );

				ctrl.Invalidate();
				// Read after Fill42DayCells so the positions belong to the newly loaded month.
				this.activeBtnIndexRow	= this.lastActiveBtnIndexRow;
				this.activeBtnIndexCol	= this.lastActiveBtnIndexCol;
			}
			else if (this.activeBtnIndexRow == this.firstActiveBtnIndexRow && this.activeBtnIndexCol > this.firstActiveBtnIndexCol)
				this.activeBtnIndexCol--;
			else if (this.activeBtnIndexRow > this.firstActiveBtnIndexRow)
			{
				// From column 0 the cursor wraps to column 6 of the row above.
				if (this.activeBtnIndexCol == 0)
				{
					this.activeBtnIndexRow--;
					this.activeBtnIndexCol = 6;
				}
				else 
					this.activeBtnIndexCol--;
			}

			Select ( this.activeBtnIndexRow, this.activeBtnIndexCol );
		}

		public void OnInputKeyRight(int iSY, int iSM, int iSD)
		{
			// Right from the last day loads the next month and puts the cursor on day 1; December
			// 2100 wraps to January 1901.
			if (this.activeBtnIndexCol == this.lastActiveBtnIndexCol &&  this.activeBtnIndexRow == this.lastActiveBtnIndexRow )
			{
				int iCS_Year	= iSY, iCS_Month = iSM;
				if (iCS_Month == 12)
				{
					iCS_Year++;
					if (iCS_Year == MAX_GREGORIAN_YEAR + 1)
						iCS_Year = MIN_GREGORIAN_YEAR + 1;
					iCS_Month	= 1;
				}
				else
					iCS_Month++;
				Fill42DayCells ( iCS_Year, iCS_Month, 1 );

				ctrl.Invalidate();
				this.activeBtnIndexRow	= this.firstActiveBtnIndexRow;
				this.activeBtnIndexCol	= this.firstActiveBtnIndexCol;
			}
			else if (this.activeBtnIndexRow == this.lastActiveBtnIndexRow && this.activeBtnIndexCol < this.lastActiveBtnIndexCol)
				this.activeBtnIndexCol++;
			else if (this.activeBtnIndexRow < this.lastActiveBtnIndexRow)
			{
				// From column 6 the cursor wraps to column 0 of the row below.
				if (this.activeBtnIndexCol == 6)
				{
					this.activeBtnIndexRow++;
					this.activeBtnIndexCol = 0;
				}
				else 
					this.activeBtnIndexCol++;
			}

			Select ( this.activeBtnIndexRow, this.activeBtnIndexCol );
		}
		
		/// <summary>
		/// Moves back one month and keeps the day number, which Fill42DayCells clamps, so the 31st
		/// becomes the 28th or 29th in February. Select then uses the cursor position
		/// Fill42DayCells computed.
		/// </summary>
		public void OnInputKeyPageDown(int iSY, int iSM, int iSD)
		{
			int iCS_Year	= iSY, iCS_Month = iSM, iCS_Day = iSD;
			if (iCS_Month == 1)
			{
				iCS_Month	= 12;
				iCS_Year--;
				if ( iCS_Year == MIN_GREGORIAN_YEAR )
					iCS_Year = MAX_GREGORIAN_YEAR;
			}
			else
				iCS_Month--;
			Fill42DayCells ( iCS_Year, iCS_Month, iCS_Day );
			
			ctrl.Invalidate();
			Select( this.activeBtnIndexRow, this.activeBtnIndexCol );
		}

		/// <summary>
		/// Moves forward one month in the same way, wrapping December 2100 to January 1901.
		/// </summary>
		public void OnInputKeyPageUp(int iSY, int iSM, int iSD)
		{
			int iCS_Year	= iSY, iCS_Month = iSM, iCS_Day = iSD;
			if (iCS_Month == 12)
			{
				iCS_Year++;
				if (iCS_Year == MAX_GREGORIAN_YEAR + 1)
					iCS_Year = MIN_GREGORIAN_YEAR + 1;
				iCS_Month	= 1;
			}
			else
				iCS_Month++;
			Fill42DayCells ( iCS_Year, iCS_Month, iCS_Day );
			
			ctrl.Invalidate();
			Select( this.activeBtnIndexRow, this.activeBtnIndexCol );
		}

		/// <summary>
		/// Resets all 49 cells, then writes each day's text, lunar title, colour and date into grid
		/// cells starting at the weekday of the 1st. It also sets the first, last and active
		/// positions that Select and the key handlers depend on.
		/// </summary>
		public void Fill42DayCells ( int iSYear, int iSMonth, int iSDay )
		{
			int	i = 0;
			int	j;
			// February's entry is overwritten below once the leap year is known.
			int	[]	arrayMonthDays = { 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

			// A year or month outside the accepted range falls back to the one on display rather
			// than throwing.
			if ( iSYear < MIN_GREGORIAN_YEAR + 1 || iSYear > MAX_GREGORIAN_YEAR )
				iSYear	= this.iCurrentSYear;
			if ( iSMonth < 1 || iSMonth > 12 )
				iSMonth	= this.iCurrentSMonth;
			// February's length is taken from the year after the fall-back above.
			if ( DateTime.IsLeapYear ( iSYear ) )
				arrayMonthDays[1]	= 29;
			else
				arrayMonthDays[1]	= 28;
			// The day is clamped to the month, so day 0 becomes 1 and day 31 in April becomes 30.
			if ( iSDay < 1 )
				iSDay	= 1;
			else if ( iSDay > arrayMonthDays[iSMonth - 1] )
				iSDay	= arrayMonthDays[iSMonth - 1];

			this.iCurrentSYear	= iSYear;
			this.iCurrentSMonth	= iSMonth;
			this.iCurrentSDay	= iSDay;

			this.chsLunCalArray	= new ChsLunisolarCalendar[42];
			for ( int m = 0; m < 7 * 7; m++ )
			{
				 // The title row is reset too; all of its entries stay null.
				 DayInfoBase.blankDayText[m / 7, m % 7]	= null;
				DayInfoBase.lunarDayTitleText[m / 7, m % 7]	= null;
				this.days[m / 7, m % 7].textColor			= DayInfoBase.DayTextColor.black;
				
				this.days[m / 7, m % 7].year				= 0;
				this.days[m / 7, m % 7].month				= 0;
				this.days[m / 7, m % 7].day					= 0;
			}

			DateTime dt = new DateTime ( iSYear, iSMonth, 1 );
			// The weekday as a number, Sunday being 0, is the column of the 1st in the grid.
			int	wdayFirstDayOfSMonth	= (int)dt.DayOfWeek;
			
			i	= wdayFirstDayOfSMonth;
			// Grid rows start at 1 under the title row. Because i is below 7 here, day 1 is always
			// in row 1.
			this.firstActiveBtnIndexRow	= i / 7 + 1;
			this.firstActiveBtnIndexCol	= i % 7;
			// The requested day's position is found by counting on from day 1; with day 1 in
			// column 3, day 15 gives offset 17, so row 3 and column 3.
			this.activeBtnIndexRow		= ( i + iSDay - 1 ) / 7 + 1;
			this.activeBtnIndexCol		= ( i + iSDay - 1 ) % 7;
			// j is the day of the month and i the matching grid offset, so both advance together.
			for ( j = 1; j <= arrayMonthDays[iSMonth - 1]; j++, i++ )
			{
				this.chsLunCalArray[j]	= new ChsLunisolarCalendar ();
				this.chsLunCalArray[j].DoConvertSolarToLunar( iSYear, iSMonth, j );

				// Later checks override earlier ones: the lunar day name, then the month name on
				// lunar day 1, then a solar term, then a holiday, which also turns the cell red.
				string	text4SDay	= this.chsLunCalArray[j].LunarDayName;
				if (this.chsLunCalArray[j].IntLunarDay == 1)
					text4SDay = this.chsLunCalArray[j].LunarMonthName;
				
				if ( this.chsLunCalArray[j].SolarTermName != null )
					text4SDay	= this.chsLunCalArray[j].SolarTermName;

				if ( this.chsLunCalArray[j].HolidayNameOfLunarYear != null )
				{
					text4SDay	= this.chsLunCalArray[j].HolidayNameOfLunarYear;
					this.days[i / 7 + 1, i % 7].textColor	= DayInfoBase.DayTextColor.red;
				}
				 // The number and the lunar text are joined with a newline so BlankDayInfo.Paint
				 // can split them into two lines.
				 DayInfoBase.blankDayText[i / 7 + 1, i % 7]	= 
					j.ToString ( "D" ) + "\n" + 
					text4SDay;
				this.days[i / 7 + 1, i % 7].year	= iSYear;
				this.days[i / 7 + 1, i % 7].month	= iSMonth;
				this.days[i / 7 + 1, i % 7].day		= j;

				// Built from localized strings and the lunar year, month, day, holiday and term
				// names; a missing holiday or term leaves only its spacer.
				DayInfoBase.lunarDayTitleText[i / 7 + 1, i % 7]	= 
					MainForm.GetString("lunarCalendarName") + 
					this.chsLunCalArray[j].StemBranchNameOfLunarYear + " " +
					MainForm.GetString("leftQuote") + 
					this.chsLunCalArray[j].AnimalNameOfLunarYear +
					MainForm.GetString("rightQuote") + " " + 
					MainForm.GetString("yearName") + " " + 
					this.chsLunCalArray[j].LunarMonthName + this.chsLunCalArray[j].LunarDayName + 
					" " + this.chsLunCalArray[j].HolidayNameOfLunarYear + 
					" " + this.chsLunCalArray[j].SolarTermName;
			} 

			// Takes day 1's title rather than the selected day's.
			this.strLunarTitle	= DayInfoBase.lunarDayTitleText[this.firstActiveBtnIndexRow, this.firstActiveBtnIndexCol];
			// i has moved one past the last day, so i - 1 marks it; a 30-day month starting at
			// offset 3 ends at offset 32, in row 5 and column 4.
			this.lastActiveBtnIndexRow	= ( i - 1 ) / 7 + 1;
			this.lastActiveBtnIndexCol	= ( i - 1 ) % 7;
		}

		public void Fill42DayCellsWithFocus(int iSYear, int iSMonth, int iSDay)
		{
			// Fills the month first so Select checks the new bounds, then selects the requested
			// day and raises BtnSelect.
			Fill42DayCells ( iSYear, iSMonth, iSDay );
			Select ( this.activeBtnIndexRow, this.activeBtnIndexCol );
		}

		#endregion
	}
}
