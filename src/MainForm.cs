/*
 * Hosts a full-screen, borderless calendar window with three areas: a top strip with a clock and
 * toolbar, a left picture panel, and a right panel holding the day-cell grid. Keyboard, mouse and
 * WM_APPCOMMAND remote input go either to the day list or to the toolbar list, depending on the
 * shared flag boolInToolBarList. Every handler that moves focus between the two lists flips that
 * flag, unselecting one list and selecting the other. The lists report back through events
 * registered in MainForm_Load; these update the year, month and lunar labels and repaint the
 * panels for the current month. Digits typed within three seconds of each other build a year that
 * moves the grid, and Main restores an already running instance instead of starting a second one.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace BradeRa
{
	public class MainForm : System.Windows.Forms.Form
	{
     	/// <summary>
     	/// Smallest client area MainForm_Load accepts; a maximized window smaller than 800 by 600
     	/// closes the form before any panel is laid out.
     	/// </summary>
     	private const int MinResX = 800;
        private const int MinResY = 600;

        /// <summary>
        /// ShowWindowAsync posts the show request to the target window's thread without waiting, so
        /// it can restore a window owned by another process, such as a second running instance.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
		public static extern int ShowWindowAsync(IntPtr hWnd, int swCommand);
		
        /// <summary>
        /// Queried once in the constructor with SM_MEDIACENTER; a nonzero result makes closing the
        /// form bring the media application back.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetSystemMetrics(int nIndex);
		
		private const int SM_MEDIACENTER = 0x57;
	
		/// <summary>
		/// Message carrying application command input such as remote control buttons; WndProc
		/// extracts the command from its lParam.
		/// </summary>
		private const int WM_APPCOMMAND = 0x0000319;
		
        private const int SW_HIDE = 0;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_NORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_MAXIMIZE = 3;
        private const int SW_SHOWNOACTIVATE = 4;
        /// <summary>
        /// Used for both ShowWindowAsync calls; it restores a minimized or maximized window to its
        /// normal size and position.
        /// </summary>
        private const int SW_RESTORE = 9;

        private System.Windows.Forms.Panel panLeft;
        private BradeRa.MCEMyPanel panRight;
        private BradeRa.MCEMyPanel panToolbar;
        private BradeRa.MCEMyPanel panTop;
        private System.Windows.Forms.Label lblLunarTitle;
        private System.Windows.Forms.Label lblSYear;
        private System.Windows.Forms.Label lblSMonth;
        /// <summary>
        /// Year being typed digit by digit. It is reset to 0 whenever the entry is accepted,
        /// abandoned after four digits, or timed out.
        /// </summary>
        private int iYearInput;
		private System.Windows.Forms.Label lblClock;
		private System.Windows.Forms.Label lblEvalCopy;
       
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// DayInfoList class is alternative for a class definition for DayInfoList,
        /// we define every dynamically created 42 buttons(Alt: every instance of DayInfoList class ) as a Label.
        /// But we still need to build up a corresponding C# class for sharing common methods
        /// esp. for both panLeft instance and panRight instance.
        /// </summary>
        DayInfoList objDayInfoList = null;

        /// <summary>
        /// BtnToolBarList class is alternative for a class definition for ToolbarList,
        /// we define every dynamically created toolbar buttons(Alt: every instance of BtnToolBarList class ) as a Label.
        /// </summary>
        BtnToolBarList objBtnToolBarList = null;

        /// <summary>
        ///  When boolInToolBarList is true, the keyboard events is triggered under condition of focusing on the toolbar list.
        ///  When it is false, keyboard events is triggered under the condition of focusing on the 42 day cells on right panel.
        ///  And the highlighted day cells indicates the activeLabelIndex.
        ///  The activeLabelIndex changes as the keyboard events changes, changes as the corresponding activeLabel.
        ///  
        ///  Previously, we need to define every dynamically created Button as a Button, i.e. as a object,
        ///  and we can not predict when we activate its OnClick() method. In OnClick, we can tell sender
        ///  belong to which Button.But, with ClickEventHandler, sender only reports itself as a object, where we can
        ///  not convert it to a Button object for retrving the Name property of the sending Button.
        ///  So the only way to differentiate the Button clicked is to assign an index number to it.
        ///  
        ///  Now, with Label DayInfoList class, sender object is reported with its real class name, 
        ///  so we use Name property to denote its day and month properties. And we can directly call 
        ///  it methods and properties as any regular object. 
        /// </summary>
        public bool boolInToolBarList = false;
        
        /// <summary>
        ///按標記了響應選項加入事件, 標記的提示訊息告訴你是哪个索引, 再根據index訊息知道這認定的功能.
        ///(某些事件, 如全部日曆點擊, 是依賴sender而self全部認定)
        /// </summary>
        private int activeToolbarListBtnIndex = -1;
        
        /// <summary>
        /// When entering into toolbar list, use the active*BtnIndex* to decide which 
        /// 42 day cells in day cell list to highlight as indicator; although when dealing
        /// with the toolbar events, we use activeToolBar... So both dimension of cells 
        /// in day cell list and toobar buttons are used.
        /// </summary>
        private int activeDayListBtnIndexRow = -1;
        //when D key hits, remember the half state of 42 day cell list, when returned, highlite the right row and col.
        private int activeDayListBtnIndexCol = -1;

		/// <summary>
		/// Started in MainForm_Load with a one-second interval to rewrite the clock label. A
		/// Windows Forms timer raises Tick on the UI thread, so the label can be set directly.
		/// </summary>
		private Timer timerDigitClock = new Timer();

        /// <summary>
        /// Number of digits typed in the current year entry. The entry is dropped when it reaches 4
        /// without landing in the valid year range, which also keeps iYearInput below 10000.
        /// </summary>
        private int numCount = 0;
        /// <summary>
        /// Restarted on every digit with a 3000 ms interval, so a three-second pause between digits
        /// discards the partial year.
        /// </summary>
        private Timer timerYearInput = new Timer();
        private string imgFileName = null;
        /// <summary>
        /// Month that picks the left panel picture and the top panel gradient; dil_BtnSelect
        /// changes it only when the selected cell lies in a different month.
        /// </summary>
        private int icurSMonth = DateTime.Now.Month;
        /// <summary>
        /// Set in the constructor from the system metric and read by MainForm_Closed.
        /// </summary>
        private bool returnToMediaCenter = false;

        public MainForm(string[] args)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// Double buffering, together with doing all painting in WM_PAINT, avoids flicker when
			// the gradient and pictures are redrawn.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			
			// GetSystemMetrics returns 0 when the metric is absent, so the flag is false on
			// systems without it.
			returnToMediaCenter = (GetSystemMetrics(SM_MEDIACENTER) != 0);
		}
   
        /// <summary>
        /// mapping WM_APPCOMMAND lparam command into My Buttons code.
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private Buttons MapCmdToButton(int cmd)
        {
            Buttons obtns = Buttons.NotDefined;

            // The command is shifted by AppCmdOffset before matching, so Back (command 1) is 257
            // and ChanDown (command 52) is 308.
            switch (cmd + (int)Buttons.AppCmdOffset)
            {
                case (int)Buttons.Back:
                    obtns = Buttons.Back;
                    break;
                case (int)Buttons.Mute:
                    obtns = Buttons.Mute;
                    break;
                case (int)Buttons.VolDown:
                    obtns = Buttons.VolDown;
                    break;
                case (int)Buttons.VolUp:
                    obtns = Buttons.VolUp;
                    break;
                case (int)Buttons.Skip:
                    obtns = Buttons.Skip;
                    break;
                case (int)Buttons.Replay:
                    obtns = Buttons.Replay;
                    break;
                case (int)Buttons.Stop:
                    obtns = Buttons.Stop;
                    break;
                case (int)Buttons.Play:
                    obtns = Buttons.Play;
                    break;
                case (int)Buttons.Pause:
                    obtns = Buttons.Pause;
                    break;
                case (int)Buttons.Record:
                    obtns = Buttons.Record;
                    break;
                case (int)Buttons.Forward:
                    obtns = Buttons.Forward;
                    break;
                case (int)Buttons.Rewind:
                    obtns = Buttons.Rewind;
                    break;
                case (int)Buttons.ChanUp:
                    obtns = Buttons.ChanUp;
                    break;
                case (int)Buttons.ChanDown:
                    obtns = Buttons.ChanDown;
                    break;
                // Any command outside the mapped set yields NotDefined, which WndProc ignores.
                default:
                    obtns = Buttons.NotDefined;
                    break;
            }

            return obtns;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Managed members are released only on an explicit Dispose; the timers below are
			// stopped on both the dispose and the finalizer paths.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

                // The lists are created in MainForm_Load, which returns early on a small screen,
                // so they can still be null here.
                if (objDayInfoList != null)
                {
                    UnRegLeaveDilEnterTBarEvent(objDayInfoList);
                    UnRegBtnSelectEvent(objDayInfoList);
                }
                if (objBtnToolBarList != null)
                {
                    UnRegToolBarSelectEvent(objBtnToolBarList);
                }
			}

			// Stopping the timers and removing their handlers keeps a late tick from touching
			// labels that are being disposed.
			if (timerDigitClock != null)
			{
				timerDigitClock.Stop();
				timerDigitClock.Tick -= new EventHandler(timerDigitClockOnTick);
			}

			if (timerYearInput != null)
			{
				timerYearInput.Stop();
				timerYearInput.Tick -= new EventHandler(TimerYearInputOnTick);
			}

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(MainForm));
			this.panTop = new BradeRa.MCEMyPanel();
			this.lblClock = new System.Windows.Forms.Label();
			this.lblSMonth = new System.Windows.Forms.Label();
			this.lblSYear = new System.Windows.Forms.Label();
			this.lblLunarTitle = new System.Windows.Forms.Label();
			this.panToolbar = new BradeRa.MCEMyPanel();
			this.panLeft = new System.Windows.Forms.Panel();
			this.panRight = new BradeRa.MCEMyPanel();
			this.lblEvalCopy = new System.Windows.Forms.Label();
			this.panTop.SuspendLayout();
			this.panRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// panTop
			// 
			this.panTop.AccessibleDescription = ((string)(resources.GetObject("panTop.AccessibleDescription")));
			this.panTop.AccessibleName = ((string)(resources.GetObject("panTop.AccessibleName")));
			this.panTop.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panTop.Anchor")));
			this.panTop.AutoScroll = ((bool)(resources.GetObject("panTop.AutoScroll")));
			this.panTop.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panTop.AutoScrollMargin")));
			this.panTop.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panTop.AutoScrollMinSize")));
			this.panTop.BackColor = System.Drawing.Color.Transparent;
			this.panTop.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panTop.BackgroundImage")));
			this.panTop.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.lblClock,
																				 this.lblSMonth,
																				 this.lblSYear,
																				 this.lblLunarTitle,
																				 this.panToolbar});
			this.panTop.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panTop.Dock")));
			this.panTop.Enabled = ((bool)(resources.GetObject("panTop.Enabled")));
			this.panTop.Font = ((System.Drawing.Font)(resources.GetObject("panTop.Font")));
			this.panTop.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panTop.ImeMode")));
			this.panTop.Location = ((System.Drawing.Point)(resources.GetObject("panTop.Location")));
			this.panTop.Name = "panTop";
			this.panTop.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panTop.RightToLeft")));
			this.panTop.Size = ((System.Drawing.Size)(resources.GetObject("panTop.Size")));
			this.panTop.TabIndex = ((int)(resources.GetObject("panTop.TabIndex")));
			this.panTop.Text = resources.GetString("panTop.Text");
			this.panTop.Visible = ((bool)(resources.GetObject("panTop.Visible")));
			this.panTop.Paint += new System.Windows.Forms.PaintEventHandler(this.panTop_Paint);
			// 
			// lblClock
			// 
			this.lblClock.AccessibleDescription = ((string)(resources.GetObject("lblClock.AccessibleDescription")));
			this.lblClock.AccessibleName = ((string)(resources.GetObject("lblClock.AccessibleName")));
			this.lblClock.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblClock.Anchor")));
			this.lblClock.AutoSize = ((bool)(resources.GetObject("lblClock.AutoSize")));
			this.lblClock.BackColor = System.Drawing.Color.Transparent;
			this.lblClock.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblClock.Dock")));
			this.lblClock.Enabled = ((bool)(resources.GetObject("lblClock.Enabled")));
			this.lblClock.Font = ((System.Drawing.Font)(resources.GetObject("lblClock.Font")));
			this.lblClock.Image = ((System.Drawing.Image)(resources.GetObject("lblClock.Image")));
			this.lblClock.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblClock.ImageAlign")));
			this.lblClock.ImageIndex = ((int)(resources.GetObject("lblClock.ImageIndex")));
			this.lblClock.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblClock.ImeMode")));
			this.lblClock.Location = ((System.Drawing.Point)(resources.GetObject("lblClock.Location")));
			this.lblClock.Name = "lblClock";
			this.lblClock.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblClock.RightToLeft")));
			this.lblClock.Size = ((System.Drawing.Size)(resources.GetObject("lblClock.Size")));
			this.lblClock.TabIndex = ((int)(resources.GetObject("lblClock.TabIndex")));
			this.lblClock.Text = resources.GetString("lblClock.Text");
			this.lblClock.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblClock.TextAlign")));
			this.lblClock.Visible = ((bool)(resources.GetObject("lblClock.Visible")));
			// 
			// lblSMonth
			// 
			this.lblSMonth.AccessibleDescription = ((string)(resources.GetObject("lblSMonth.AccessibleDescription")));
			this.lblSMonth.AccessibleName = ((string)(resources.GetObject("lblSMonth.AccessibleName")));
			this.lblSMonth.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblSMonth.Anchor")));
			this.lblSMonth.AutoSize = ((bool)(resources.GetObject("lblSMonth.AutoSize")));
			this.lblSMonth.BackColor = System.Drawing.Color.Transparent;
			this.lblSMonth.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblSMonth.Dock")));
			this.lblSMonth.Enabled = ((bool)(resources.GetObject("lblSMonth.Enabled")));
			this.lblSMonth.Font = ((System.Drawing.Font)(resources.GetObject("lblSMonth.Font")));
			this.lblSMonth.Image = ((System.Drawing.Image)(resources.GetObject("lblSMonth.Image")));
			this.lblSMonth.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSMonth.ImageAlign")));
			this.lblSMonth.ImageIndex = ((int)(resources.GetObject("lblSMonth.ImageIndex")));
			this.lblSMonth.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblSMonth.ImeMode")));
			this.lblSMonth.Location = ((System.Drawing.Point)(resources.GetObject("lblSMonth.Location")));
			this.lblSMonth.Name = "lblSMonth";
			this.lblSMonth.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblSMonth.RightToLeft")));
			this.lblSMonth.Size = ((System.Drawing.Size)(resources.GetObject("lblSMonth.Size")));
			this.lblSMonth.TabIndex = ((int)(resources.GetObject("lblSMonth.TabIndex")));
			this.lblSMonth.Text = resources.GetString("lblSMonth.Text");
			this.lblSMonth.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSMonth.TextAlign")));
			this.lblSMonth.Visible = ((bool)(resources.GetObject("lblSMonth.Visible")));
			// 
			// lblSYear
			// 
			this.lblSYear.AccessibleDescription = ((string)(resources.GetObject("lblSYear.AccessibleDescription")));
			this.lblSYear.AccessibleName = ((string)(resources.GetObject("lblSYear.AccessibleName")));
			this.lblSYear.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblSYear.Anchor")));
			this.lblSYear.AutoSize = ((bool)(resources.GetObject("lblSYear.AutoSize")));
			this.lblSYear.BackColor = System.Drawing.Color.Transparent;
			this.lblSYear.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblSYear.Dock")));
			this.lblSYear.Enabled = ((bool)(resources.GetObject("lblSYear.Enabled")));
			this.lblSYear.Font = ((System.Drawing.Font)(resources.GetObject("lblSYear.Font")));
			this.lblSYear.Image = ((System.Drawing.Image)(resources.GetObject("lblSYear.Image")));
			this.lblSYear.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSYear.ImageAlign")));
			this.lblSYear.ImageIndex = ((int)(resources.GetObject("lblSYear.ImageIndex")));
			this.lblSYear.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblSYear.ImeMode")));
			this.lblSYear.Location = ((System.Drawing.Point)(resources.GetObject("lblSYear.Location")));
			this.lblSYear.Name = "lblSYear";
			this.lblSYear.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblSYear.RightToLeft")));
			this.lblSYear.Size = ((System.Drawing.Size)(resources.GetObject("lblSYear.Size")));
			this.lblSYear.TabIndex = ((int)(resources.GetObject("lblSYear.TabIndex")));
			this.lblSYear.Text = resources.GetString("lblSYear.Text");
			this.lblSYear.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSYear.TextAlign")));
			this.lblSYear.Visible = ((bool)(resources.GetObject("lblSYear.Visible")));
			// 
			// lblLunarTitle
			// 
			this.lblLunarTitle.AccessibleDescription = ((string)(resources.GetObject("lblLunarTitle.AccessibleDescription")));
			this.lblLunarTitle.AccessibleName = ((string)(resources.GetObject("lblLunarTitle.AccessibleName")));
			this.lblLunarTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblLunarTitle.Anchor")));
			this.lblLunarTitle.AutoSize = ((bool)(resources.GetObject("lblLunarTitle.AutoSize")));
			this.lblLunarTitle.BackColor = System.Drawing.Color.Transparent;
			this.lblLunarTitle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblLunarTitle.Dock")));
			this.lblLunarTitle.Enabled = ((bool)(resources.GetObject("lblLunarTitle.Enabled")));
			this.lblLunarTitle.Font = ((System.Drawing.Font)(resources.GetObject("lblLunarTitle.Font")));
			this.lblLunarTitle.Image = ((System.Drawing.Image)(resources.GetObject("lblLunarTitle.Image")));
			this.lblLunarTitle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLunarTitle.ImageAlign")));
			this.lblLunarTitle.ImageIndex = ((int)(resources.GetObject("lblLunarTitle.ImageIndex")));
			this.lblLunarTitle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblLunarTitle.ImeMode")));
			this.lblLunarTitle.Location = ((System.Drawing.Point)(resources.GetObject("lblLunarTitle.Location")));
			this.lblLunarTitle.Name = "lblLunarTitle";
			this.lblLunarTitle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblLunarTitle.RightToLeft")));
			this.lblLunarTitle.Size = ((System.Drawing.Size)(resources.GetObject("lblLunarTitle.Size")));
			this.lblLunarTitle.TabIndex = ((int)(resources.GetObject("lblLunarTitle.TabIndex")));
			this.lblLunarTitle.Text = resources.GetString("lblLunarTitle.Text");
			this.lblLunarTitle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLunarTitle.TextAlign")));
			this.lblLunarTitle.Visible = ((bool)(resources.GetObject("lblLunarTitle.Visible")));
			// 
			// panToolbar
			// 
			this.panToolbar.AccessibleDescription = ((string)(resources.GetObject("panToolbar.AccessibleDescription")));
			this.panToolbar.AccessibleName = ((string)(resources.GetObject("panToolbar.AccessibleName")));
			this.panToolbar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panToolbar.Anchor")));
			this.panToolbar.AutoScroll = ((bool)(resources.GetObject("panToolbar.AutoScroll")));
			this.panToolbar.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panToolbar.AutoScrollMargin")));
			this.panToolbar.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panToolbar.AutoScrollMinSize")));
			this.panToolbar.BackColor = System.Drawing.Color.Transparent;
			this.panToolbar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panToolbar.BackgroundImage")));
			this.panToolbar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panToolbar.Dock")));
			this.panToolbar.Enabled = ((bool)(resources.GetObject("panToolbar.Enabled")));
			this.panToolbar.Font = ((System.Drawing.Font)(resources.GetObject("panToolbar.Font")));
			this.panToolbar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panToolbar.ImeMode")));
			this.panToolbar.Location = ((System.Drawing.Point)(resources.GetObject("panToolbar.Location")));
			this.panToolbar.Name = "panToolbar";
			this.panToolbar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panToolbar.RightToLeft")));
			this.panToolbar.Size = ((System.Drawing.Size)(resources.GetObject("panToolbar.Size")));
			this.panToolbar.TabIndex = ((int)(resources.GetObject("panToolbar.TabIndex")));
			this.panToolbar.Text = resources.GetString("panToolbar.Text");
			this.panToolbar.Visible = ((bool)(resources.GetObject("panToolbar.Visible")));
			this.panToolbar.Enter += new System.EventHandler(this.panToolbar_Enter);
			this.panToolbar.Paint += new System.Windows.Forms.PaintEventHandler(this.panToolbar_Paint);
			this.panToolbar.Leave += new System.EventHandler(this.panToolbar_Leave);
			this.panToolbar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panToolbar_MouseDown);
			// 
			// panLeft
			// 
			this.panLeft.AccessibleDescription = ((string)(resources.GetObject("panLeft.AccessibleDescription")));
			this.panLeft.AccessibleName = ((string)(resources.GetObject("panLeft.AccessibleName")));
			this.panLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panLeft.Anchor")));
			this.panLeft.AutoScroll = ((bool)(resources.GetObject("panLeft.AutoScroll")));
			this.panLeft.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panLeft.AutoScrollMargin")));
			this.panLeft.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panLeft.AutoScrollMinSize")));
			this.panLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panLeft.BackgroundImage")));
			this.panLeft.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panLeft.Dock")));
			this.panLeft.Enabled = ((bool)(resources.GetObject("panLeft.Enabled")));
			this.panLeft.Font = ((System.Drawing.Font)(resources.GetObject("panLeft.Font")));
			this.panLeft.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panLeft.ImeMode")));
			this.panLeft.Location = ((System.Drawing.Point)(resources.GetObject("panLeft.Location")));
			this.panLeft.Name = "panLeft";
			this.panLeft.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panLeft.RightToLeft")));
			this.panLeft.Size = ((System.Drawing.Size)(resources.GetObject("panLeft.Size")));
			this.panLeft.TabIndex = ((int)(resources.GetObject("panLeft.TabIndex")));
			this.panLeft.Text = resources.GetString("panLeft.Text");
			this.panLeft.Visible = ((bool)(resources.GetObject("panLeft.Visible")));
			this.panLeft.Paint += new System.Windows.Forms.PaintEventHandler(this.panLeft_Paint);
			// 
			// panRight
			// 
			this.panRight.AccessibleDescription = ((string)(resources.GetObject("panRight.AccessibleDescription")));
			this.panRight.AccessibleName = ((string)(resources.GetObject("panRight.AccessibleName")));
			this.panRight.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panRight.Anchor")));
			this.panRight.AutoScroll = ((bool)(resources.GetObject("panRight.AutoScroll")));
			this.panRight.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panRight.AutoScrollMargin")));
			this.panRight.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panRight.AutoScrollMinSize")));
			this.panRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panRight.BackgroundImage")));
			this.panRight.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.lblEvalCopy});
			this.panRight.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panRight.Dock")));
			this.panRight.Enabled = ((bool)(resources.GetObject("panRight.Enabled")));
			this.panRight.Font = ((System.Drawing.Font)(resources.GetObject("panRight.Font")));
			this.panRight.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panRight.ImeMode")));
			this.panRight.Location = ((System.Drawing.Point)(resources.GetObject("panRight.Location")));
			this.panRight.Name = "panRight";
			this.panRight.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panRight.RightToLeft")));
			this.panRight.Size = ((System.Drawing.Size)(resources.GetObject("panRight.Size")));
			this.panRight.TabIndex = ((int)(resources.GetObject("panRight.TabIndex")));
			this.panRight.Text = resources.GetString("panRight.Text");
			this.panRight.Visible = ((bool)(resources.GetObject("panRight.Visible")));
			this.panRight.Enter += new System.EventHandler(this.panRight_Enter);
			this.panRight.Paint += new System.Windows.Forms.PaintEventHandler(this.panRight_Paint);
			this.panRight.Leave += new System.EventHandler(this.panRight_Leave);
			this.panRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panRight_MouseDown);
			// 
			// lblEvalCopy
			// 
			this.lblEvalCopy.AccessibleDescription = ((string)(resources.GetObject("lblEvalCopy.AccessibleDescription")));
			this.lblEvalCopy.AccessibleName = ((string)(resources.GetObject("lblEvalCopy.AccessibleName")));
			this.lblEvalCopy.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblEvalCopy.Anchor")));
			this.lblEvalCopy.AutoSize = ((bool)(resources.GetObject("lblEvalCopy.AutoSize")));
			this.lblEvalCopy.BackColor = System.Drawing.Color.Transparent;
			this.lblEvalCopy.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblEvalCopy.Dock")));
			this.lblEvalCopy.Enabled = ((bool)(resources.GetObject("lblEvalCopy.Enabled")));
			this.lblEvalCopy.Font = ((System.Drawing.Font)(resources.GetObject("lblEvalCopy.Font")));
			this.lblEvalCopy.ForeColor = System.Drawing.Color.DodgerBlue;
			this.lblEvalCopy.Image = ((System.Drawing.Image)(resources.GetObject("lblEvalCopy.Image")));
			this.lblEvalCopy.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblEvalCopy.ImageAlign")));
			this.lblEvalCopy.ImageIndex = ((int)(resources.GetObject("lblEvalCopy.ImageIndex")));
			this.lblEvalCopy.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblEvalCopy.ImeMode")));
			this.lblEvalCopy.Location = ((System.Drawing.Point)(resources.GetObject("lblEvalCopy.Location")));
			this.lblEvalCopy.Name = "lblEvalCopy";
			this.lblEvalCopy.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblEvalCopy.RightToLeft")));
			this.lblEvalCopy.Size = ((System.Drawing.Size)(resources.GetObject("lblEvalCopy.Size")));
			this.lblEvalCopy.TabIndex = ((int)(resources.GetObject("lblEvalCopy.TabIndex")));
			this.lblEvalCopy.Text = resources.GetString("lblEvalCopy.Text");
			this.lblEvalCopy.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblEvalCopy.TextAlign")));
			this.lblEvalCopy.Visible = ((bool)(resources.GetObject("lblEvalCopy.Visible")));
			// 
			// MainForm
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panLeft,
																		  this.panTop,
																		  this.panRight});
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.KeyPreview = true;
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "MainForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Closed += new System.EventHandler(this.MainForm_Closed);
			this.panTop.ResumeLayout(false);
			this.panRight.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The lookup by name includes this process itself, so a count of 1 means no other
            // instance is running.
            Process[] result = System.Diagnostics.Process.GetProcessesByName("BradeRa");

            if (result.Length <= 1)
            {
                Application.Run(new MainForm(args));
            }
            else
            {
                // The current process is skipped and the first other instance's main window is
                // restored; this process then exits without creating a form.
                int currentId = Process.GetCurrentProcess().Id;
                foreach (Process p in result)
                {
                    if (p.Id != currentId)
                    {
                        MainForm.ShowWindowAsync(p.MainWindowHandle, SW_RESTORE);
                        break;
                    }
                }
            }
        }

        private void MainForm_Closed(object sender, EventArgs e)
        {
			// Runs only when the constructor found the system metric set.
			if (returnToMediaCenter)
			{
				// The parent of the system directory is the base folder, and the mediaCenterPath
				// resource string is appended to it directly, so that string must begin with a
				// path separator.
				string strMCApp = System.IO.Path.GetDirectoryName(Environment.SystemDirectory);
				strMCApp += GetString("mediaCenterPath");
				// The process name is the executable's file name without its extension. If such a
				// process is running, its first window is restored; otherwise the executable is
				// started.
				Process[] result = System.Diagnostics.Process.GetProcessesByName(System.IO.Path.GetFileNameWithoutExtension(strMCApp));

				if (result.Length > 0)
				{
					ShowWindowAsync(result[0].MainWindowHandle, SW_RESTORE);
				}
				else
				{
					Process.Start(strMCApp);
				}
			}
        }

        /// <summary>
        /// enhanced GetString method
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetString(string key)
        {
            // Reads from the static stringResources manager; ResourceManager.GetString returns
            // null for a key that is not present.
            return stringResources.GetString(key);
        }

        protected override void WndProc(ref Message m)
		{
			
			Buttons PressedButton = Buttons.NotDefined;

            if (m.Msg == WM_APPCOMMAND)
            {
                // Casting through long keeps the 32-bit value even where LParam is 64 bits wide.
                Int32 lparam = (Int32)(long)m.LParam;
                // The >> operator binds tighter than &, so this takes the high word of lParam and
                // clears its top four bits, which hold the input device flags. For example, a high
                // word of 0x8034 gives command 0x034.
                Int32 dwCmd = lparam >> 16 & 0x0FFF;
                PressedButton = MapCmdToButton(dwCmd);

                // Only ChanUp and ChanDown act here, and they behave like the PageUp and PageDown
                // keys in MainForm_KeyDown. Every message, handled or not, still goes on to
                // base.WndProc.
                switch (PressedButton)
                {
                    case Buttons.ChanUp:
                        // Up 
                        if (this.boolInToolBarList)
                        {
                            // In toolbar mode the toolbar sees the key first, then the flag is
                            // cleared and the day list pages, so paging always ends with input
                            // going to the day grid.
                            this.objBtnToolBarList.OnInput(Keys.PageUp);
                            this.boolInToolBarList = false;
                            this.objDayInfoList.OnInput(Keys.PageUp);
                        }
                        else
                        {
                            this.objDayInfoList.OnInput(Keys.PageUp);
                        }
                      
						break;
                    case Buttons.ChanDown:
						// Down
                        if (this.boolInToolBarList)
                        {
                            this.objBtnToolBarList.OnInput(Keys.PageDown);
                            this.boolInToolBarList = false;
                            this.objDayInfoList.OnInput(Keys.PageDown);
                        }
                        else
                        {
                            this.objDayInfoList.OnInput(Keys.PageDown);
                        }
                        
                        break;
                }
             }
			 
			base.WndProc(ref m);
		}

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so this handler sees keys before the panels
        /// do. Each navigation key goes to the toolbar list or the day list depending on
        /// boolInToolBarList.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            //if Ctrl-D is pressed, then this strange sequence of event is also must be avoided..
            //I regarded it as a keyboard event processed by some lower class of System::Windows::Forms::Control.
            if (e.Control && e.KeyCode == Keys.D)
            {
                // Ctrl+D opens the lookup dialog. The switch below then sees Keys.D, which has no
                // case, so nothing more happens for that key.
                this.onKeyInputCtrlD();
            }

            switch (e.KeyCode)
            {
                case Keys.Enter:
                case Keys.Space:
                // These keys go unchanged to whichever list is active, and boolInToolBarList is
                // left as it is.
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                    // Press OK to open this function
                    if (this.boolInToolBarList)
                    {
                        objBtnToolBarList.OnInput(e.KeyCode);
                    }
                    else
                    {
                        objDayInfoList.OnInput(e.KeyCode);
                    }
                    break;
                case Keys.Down:
                    // Down

                    if (this.boolInToolBarList)
                    {
                        // Down leaves toolbar mode: the toolbar list receives the key, then the
                        // day list selects its firstActiveBtnIndexRow and firstActiveBtnIndexCol
                        // cell.
                        this.boolInToolBarList = false;
                        objBtnToolBarList.OnInput(e.KeyCode);
                        objDayInfoList.Select(objDayInfoList.firstActiveBtnIndexRow, objDayInfoList.firstActiveBtnIndexCol);

                    }
                    else
                    {
                        objDayInfoList.OnInput(e.KeyCode);
                    }
                    break;
                case Keys.End:
                    // End
                    if (this.boolInToolBarList)
                    {
                        // Home and End always end on the day grid; the toolbar highlight is
                        // removed before the day list handles the key.
                        this.boolInToolBarList = false;
                        objBtnToolBarList.UnSelect(objBtnToolBarList.activeBtnIndex);
                        objDayInfoList.OnInput(e.KeyCode);
                    }
                    else
                    {
                        objDayInfoList.OnInput(e.KeyCode);
                    }
                    break;
                case Keys.Home:
                    // Home
                    if (this.boolInToolBarList)
                    {
                        this.boolInToolBarList = false;
                        objBtnToolBarList.UnSelect(objBtnToolBarList.activeBtnIndex);
                        objDayInfoList.OnInput(e.KeyCode);
                    }
                    else
                    {
                        objDayInfoList.OnInput(e.KeyCode);
                    }
                    break;
                case Keys.PageUp:
                    // Up 
                    if (this.boolInToolBarList)
                    {
                        this.objBtnToolBarList.OnInput(e.KeyCode);
                        this.boolInToolBarList = false;
                        this.objDayInfoList.OnInput(e.KeyCode);
                    }
                    else
                    {
                        this.objDayInfoList.OnInput(e.KeyCode);
                    }
                    break;
                case Keys.PageDown:
                    // Down
                    if (this.boolInToolBarList)
                    {
                        this.objBtnToolBarList.OnInput(e.KeyCode);
                        this.boolInToolBarList = false;
                        this.objDayInfoList.OnInput(e.KeyCode);
                    }
                    else
                    {
                        this.objDayInfoList.OnInput(e.KeyCode);
                    }

                    break;
                case Keys.D0:
                case Keys.NumPad0:
                case Keys.D1:
                case Keys.NumPad1:
                case Keys.D2:
                case Keys.NumPad2:
                case Keys.D3:
                case Keys.NumPad3:
                case Keys.D4:
                case Keys.NumPad4:
                case Keys.D5:
                case Keys.NumPad5:
                case Keys.D6:
                case Keys.NumPad6:
                case Keys.D7:
                case Keys.NumPad7:
                case Keys.D8:
                case Keys.NumPad8:
                case Keys.D9:
                case Keys.NumPad9:

                    //如果不用timerIdle, 就必須用timerSinc去鎖定時間.
                    //鎖定時間是為了, 每一次輸入都需要一定時間, 超過這個時間仍未等到下一個輸入,
                    //則認為輸入時段結束.
                    timerYearInput.Stop();
                    // Stopping and then starting restarts the three-second countdown, giving a
                    // fresh interval for the next digit.
                    timerYearInput.Start();

                    numCount++;
                    //這兩個Keys的區別是, D0-D9被解為副鍵, NumPad0-NumPad9被解為Numeric
                    //所以這兩種輸入方式的取值偏移是不一樣的
                    if (e.KeyCode < Keys.NumPad0)
                    {
                        // Top-row digits sort before NumPad0 in Keys, and for both kinds KeyValue
                        // equals the key code. Subtracting the group's zero key gives the digit:
                        // NumPad7 gives 103 - 96 = 7, and D7 gives 55 - 48 = 7.
                        iYearInput = iYearInput * 10 + e.KeyValue - (int)Keys.D0;
                    }
                    else
                    {
                        iYearInput = iYearInput * 10 + e.KeyValue - (int)Keys.NumPad0;
                    }

                    // The partial year is shown while typing, even before it falls in range.
                    lblSYear.Text = iYearInput.ToString();

                    //必須使事件全部響應選項有效, 事件才能夠加在認定的標籤上, 不然空指針異常.
                    if (iYearInput > DayInfoList.MIN_GREGORIAN_YEAR && iYearInput <= DayInfoList.MAX_GREGORIAN_YEAR)
                    {
                        // The range test runs after every digit, excluding the lower bound and
                        // including the upper one. The first prefix that passes is taken at once:
                        // typing 2, 0, 2, 4 builds 2, 20, 202, 2024, and the grid moves at
                        // whichever step passes first.
                        lblSYear.Text = iYearInput.ToString();
                        // Keeps the day list's current month and day and replaces only the year.
                        this.objDayInfoList.Fill42DayCellsWithFocus(iYearInput, objDayInfoList.iCurrentSMonth, objDayInfoList.iCurrentSDay);

                        if (this.boolInToolBarList)
                        {
                            this.boolInToolBarList = false;
                            objBtnToolBarList.UnSelect(objBtnToolBarList.activeBtnIndex);
                        }

                        // Passing null makes panRight_Paint create its own Graphics, so the grid
                        // is redrawn immediately instead of waiting for a paint message.
                        panRight_Paint(null, null);

                        // The accepted entry is cleared so the next digit starts a new year.
                        timerYearInput.Stop();
                        this.iYearInput = 0;
                        this.numCount = 0;
                    }
                    else
                    {
                        // Four digits without an accepted year abandon the entry and put the label
                        // back to the year the grid shows.
                        if (numCount == 4)
                        {
                            timerYearInput.Stop();
                            lblSYear.Text = this.objDayInfoList.iCurrentSYear.ToString();
                            this.iYearInput = 0;
                            this.numCount = 0;
                        }
                    }

                    break;

				case Keys.F1:
					// F1 shows the help form modally, then re-highlights the current cell or
					// toolbar button, whichever mode is active.
					HelpForm fh = new HelpForm();
					fh.ShowDialog();
					fh.Dispose();
          
					if (this.boolInToolBarList)
					{
						objBtnToolBarList.Select(objBtnToolBarList.activeBtnIndex);
					}
					else
					{
						objDayInfoList.Select(objDayInfoList.activeBtnIndexRow, objDayInfoList.activeBtnIndexCol);
					}

					break;
				// BrowserBack closes the form, which raises Closed and may bring the media
				// application back.
				case Keys.BrowserBack:
					this.Close();
					break;
			}
        }

        /// <summary>
        /// After the modal lookup form, a confirmed date leaves toolbar mode, refills the grid
        /// around that date and repaints it; a cancelled lookup changes nothing. In both cases the
        /// active selection is highlighted again afterwards.
        /// </summary>
        public void onKeyInputCtrlD()
        {
            //此界面上有數字輸入, 於是這意味MainForm.KeyDown事件也會被觸發,
            //但是由於類型不同, 不會一起觸發.
            LookupForm w = new LookupForm();
            w.ShowDialog();

            if (w.boolCancelled == false)
            {
                //日期快速定位
                boolInToolBarList = false;
                objBtnToolBarList.UnSelect(objBtnToolBarList.activeBtnIndex);
                objDayInfoList.Fill42DayCellsWithFocus(w.iSYearNum, w.iSMonthNum, w.iSDayNum);
                panRight_Paint(null, null);
            }
            w.Dispose();

            // Re-selecting after the dialog makes the highlight match boolInToolBarList, which a
            // confirmed lookup has just set to false.
            if (this.boolInToolBarList)
            {
                objBtnToolBarList.Select(objBtnToolBarList.activeBtnIndex);
            }
            else
            {
                objDayInfoList.Select(objDayInfoList.activeBtnIndexRow, objDayInfoList.activeBtnIndexCol);
            }
        }

        /// <summary>
        /// Register event Handler
        /// </summary>
        /// <param name="dil"></param>
        public void RegLeaveDilEnterTBarEvent(DayInfoList dil)
        {
            // MainForm_Load registers this before calling Init on the day list, so an event raised
            // during Init already reaches the handler.
            dil.LeaveDilEnterTBar += new DayInfoList.LeaveDilEnterTBarEventHandler(dil_LeaveDilEnterTBar);
        }

        /// <summary>
        /// Unregister event Handler
        /// </summary>
        /// <param name="dil"></param>
        public void UnRegLeaveDilEnterTBarEvent(DayInfoList dil)
        {
            // Removing a newly built delegate works because delegate equality compares the target
            // object and the method.
            dil.LeaveDilEnterTBar -= new DayInfoList.LeaveDilEnterTBarEventHandler(dil_LeaveDilEnterTBar);
        }

        /// <summary>
        /// 定義事件被觸發後的顯示行爲
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dil_LeaveDilEnterTBar(object sender, DayInfoList.LeaveDilEnterTBarEventArgs e)
        {
            // Entering toolbar mode. The day cell's row and column are stored both here and on the
            // toolbar list, so the grid can be highlighted again when input returns to it.
            this.boolInToolBarList = true;

            //remember before moving away from the 42 day cell list, and highlight the right day when returned.
            this.activeDayListBtnIndexRow = e.BtnIndexRow;
            this.activeDayListBtnIndexCol = e.BtnIndexCol;

            //提示toolbar, 因爲在42個日期標籤上的Tab鍵離開事件必然進入到toolbar上:
            //現在可能還不知道進入toolbar的方式, 所以在索引的indicator上做初使化.
            objBtnToolBarList.activeDilBtnIndexRow = e.BtnIndexRow;
            objBtnToolBarList.activeDilBtnIndexCol = e.BtnIndexCol;

            string strDelim = "月";
            Char[] delimiter = strDelim.ToCharArray();
            // Keeps the text before the first 月 and adds 月 back, so a title such as 正月初一 shows 正月.
            // A title with no 月 is shown whole with 月 appended.
            string[] strArr = e.LunarTitle.Split(delimiter);
            lblLunarTitle.Text = strArr[0] + strDelim;

            // The toolbar always starts at its first button when entered from the grid.
            objBtnToolBarList.Select(0);
        }

        public void RegBtnSelectEvent(DayInfoList dil)
		{
			// Also registered in MainForm_Load before the day list's Init.
			dil.BtnSelect += new DayInfoList.BtnSelectEventHandler(dil_BtnSelect);
		}

		public void UnRegBtnSelectEvent(DayInfoList dil)
		{
			dil.BtnSelect -= new DayInfoList.BtnSelectEventHandler(dil_BtnSelect);
		}

		private void dil_BtnSelect(object sender, DayInfoList.BtnSelectEventArgs e)
		{
			// The labels always follow the selected cell; the heavier repaint below runs only when
			// the month changes.
			lblSYear.Text = e.SolarYear.ToString();
			lblSMonth.Text = e.SolarMonth.ToString();
			lblLunarTitle.Text = e.LunarDayTitleName;

			if (this.icurSMonth != e.SolarMonth)
			{
				this.icurSMonth = e.SolarMonth;
				// Null PaintEventArgs makes both paint methods draw through their own Graphics.
				// The toolbar and labels are then refreshed so they redraw against the new
				// background.
				panLeft_Paint(sender, null);
				panTop_Paint(sender, null);
				
				panToolbar.Refresh();
				lblSYear.Refresh();
				lblClock.Refresh();
				lblSMonth.Refresh();
				lblLunarTitle.Refresh();
			}
		}

		public void RegToolBarSelectEvent(BtnToolBarList tbarl)
        {
            tbarl.ToolBarSelect += new BtnToolBarList.ToolBarSelectEventHandler(tbarl_ToolBarSelect);
        }

        public void UnRegToolBarSelectEvent(BtnToolBarList tbarl)
        {
            tbarl.ToolBarSelect -= new BtnToolBarList.ToolBarSelectEventHandler(tbarl_ToolBarSelect);
        }

        /// <summary>
        /// delegate callback of BtnToolBarList.ToolBarSelectEventHandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbarl_ToolBarSelect(object sender, BtnToolBarList.ToolBarSelectEventArgs e)
        {
            // Copies the toolbar index and the remembered day cell from the event before running
            // the command.
            this.activeToolbarListBtnIndex = e.BtnIndex;
            this.activeDayListBtnIndexRow = e.activeDilBtnRow;
            this.activeDayListBtnIndexCol = e.activeDilBtnCol;
            this.DoToolBarSelection(this.activeToolbarListBtnIndex);
        }

		//根據索引執行相應的事件, 用switch達成生成器式的命想操作
		private void DoToolBarSelection(int btnIndex)
        {
            // btnIndex is compared against the BtnToolbarBase.btnType values; an index matching
            // none of them does nothing.
            switch (btnIndex)
            {
                // Lookup repeats the flow of onKeyInputCtrlD.
                case (int)BtnToolbarBase.btnType.Lookup:
                    LookupForm w = new LookupForm();
                    w.ShowDialog();

                    if (w.boolCancelled == false)
                    {
                        //日期快速定位
                        boolInToolBarList = false;
                        objBtnToolBarList.UnSelect(objBtnToolBarList.activeBtnIndex);
                        objDayInfoList.Fill42DayCellsWithFocus(w.iSYearNum, w.iSMonthNum, w.iSDayNum);
                        panRight_Paint(null, null);
                    }
                    w.Dispose();

                    if (this.boolInToolBarList)
                    {
                        objBtnToolBarList.Select(objBtnToolBarList.activeBtnIndex);
                    }
                    else
                    {
                        objDayInfoList.Select(objDayInfoList.activeBtnIndexRow, objDayInfoList.activeBtnIndexCol);
                    }
                    break;
                case (int)BtnToolbarBase.btnType.Today:
                    // DateTime.Now is read once, so a jump made over midnight cannot mix two dates.
                    DateTime now = System.DateTime.Now;
                    this.objDayInfoList.Fill42DayCellsWithFocus(now.Year, now.Month, now.Day);
                    // Today always returns to the day grid and highlights the day list's active
                    // cell after the refill.
                    boolInToolBarList = false;
                    objDayInfoList.Select(objDayInfoList.activeBtnIndexRow, objDayInfoList.activeBtnIndexCol);
                    panRight_Paint(null, null);

                    break;
                case (int)BtnToolbarBase.btnType.Close:
                    // Closing raises MainForm_Closed.
                    this.Close();
                    break;
                case (int)BtnToolbarBase.btnType.Help:
                    HelpForm fh = new HelpForm();
                    fh.ShowDialog();
                    fh.Dispose();
          
                    if (this.boolInToolBarList)
                    {
                        objBtnToolBarList.Select(objBtnToolBarList.activeBtnIndex);
                    }
                    else
                    {
                        objDayInfoList.Select(objDayInfoList.activeBtnIndexRow, objDayInfoList.activeBtnIndexCol);
                    }
                    break;
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
			// A client area under 800 by 600 closes the form at once; the lists stay null, which
			// Dispose checks for.
			if (this.ClientSize.Width < MinResX || this.ClientSize.Height < MinResY)
			{
				Close();
				return;
			}
				
            // Every panel and label is sized from the maximized client area. For 1024 by 768:
            // panLeft is 204 by 640 at (0, 128), panRight is 819 by 640 at (204, 128), panTop is
            // 1024 by 128 at the origin, and panToolbar is 204 by 42 at (819, 0).
            int iWidth = this.ClientSize.Width;
            int iHeight = this.ClientSize.Height;
                
            this.Size = new Size(iWidth, iHeight);
            
            panLeft.Size = new Size(iWidth / 5, iHeight * 5 / 6);
            panLeft.Location = new Point(0, iHeight / 6);
                
            panRight.Size = new Size(iWidth * 4 / 5, iHeight * 5 / 6);
            panRight.Location = new Point(iWidth  / 5, iHeight / 6);
                
            panTop.Size = new Size(iWidth, iHeight / 6);
            panTop.Location = new Point(0, 0);
                
            panToolbar.Size = new Size(iWidth / 5, iHeight / 6 / 3);
            panToolbar.Location = new Point(iWidth * 4 / 5, 0);
              
            lblSYear.Size = new Size(iWidth / 5, iHeight / 6 / 2);
            lblSYear.Location = new Point(iWidth / 400, iHeight / 6 / 3);
            // Font sizes are in pixels and scale with height. At a height of 768, the year font is
            // 64 px, the month font 96 px, and the lunar title and clock fonts 25.6 px.
            lblSYear.Font = new Font(GetString("lblSYearFontName"), (float)(iHeight / 12.0), FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Pixel );
                
            lblSMonth.Size = new Size(iWidth * 2 / 13, iHeight / 4 / 2);
            lblSMonth.Location = new Point(iWidth * 2 / 10, iHeight / 6 / 4);
            lblSMonth.Font = new Font(GetString("lblSMonthFontName"), (float)(iHeight / 8.0), FontStyle.Bold, GraphicsUnit.Pixel );
              
            lblLunarTitle.Size = new Size(iWidth * 3 / 4, iHeight / 6 / 3);
            lblLunarTitle.Location = new Point(iWidth * 7 / 20, iHeight / 6 / 2);
            lblLunarTitle.Font = new Font(GetString("lblLunarTitleFontName"), (float)(iHeight / 30.0), FontStyle.Bold, GraphicsUnit.Pixel );
            
            lblClock.Size = new Size(iWidth / 7, iHeight / 5 / 2);
            lblClock.Location = new Point(iWidth * 49 / 56, iHeight / 8 / 2);
            lblClock.Font = new Font(GetString("lblClockFontName"), (float)(iHeight / 30.0), FontStyle.Regular, GraphicsUnit.Pixel );
            // The clock is filled now so it does not show its resource text until the first tick a
            // second later.
            lblClock.Text = System.DateTime.Now.ToString("t");

            lblEvalCopy.Size = new Size(iWidth / 10, iHeight / 20);
            lblEvalCopy.Location = new Point(iWidth * 2 / 3, iHeight * 3 / 4);
           
            //for right panel
            this.objDayInfoList = new DayInfoList();
            this.objBtnToolBarList = new BtnToolBarList();

            //register event
            this.RegLeaveDilEnterTBarEvent(this.objDayInfoList);
            this.RegBtnSelectEvent(this.objDayInfoList);

            //initialization
            this.objDayInfoList.Init(panRight);
            
			//for top toolbar
			this.objBtnToolBarList.Init(panToolbar);
			this.RegToolBarSelectEvent(this.objBtnToolBarList);
			
			//digital clock on title panel
			this.timerDigitClock.Tick += new EventHandler(timerDigitClockOnTick);
			this.timerDigitClock.Interval = 1000;
			this.timerDigitClock.Start();
            
			//used to capture the year number input
			this.timerYearInput.Tick += new EventHandler(TimerYearInputOnTick);
			// The timer is left stopped; the first digit key starts it.
			this.timerYearInput.Interval = 3000;
			this.timerYearInput.Stop();
        }

        /// <summary>
        /// Fires only after three seconds without a digit. It drops the partial year and shows the
        /// grid's year again.
        /// </summary>
        private void TimerYearInputOnTick(object obj, EventArgs evarg)
        {
            timerYearInput.Stop();
            this.iYearInput = 0;
            this.numCount = 0;
            lblSYear.Text = this.objDayInfoList.iCurrentSYear.ToString();
        }

        private void timerDigitClockOnTick(object obj, EventArgs ea)
        {     
            lblClock.Text = DateTime.Now.ToString("t");
        }

        /// <summary>
        /// Fresh the image on left panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panLeft_Paint(object sender, PaintEventArgs e)
        {
            Graphics g;
            // Pictures are looked up in the folder of the running executable.
            string strPath =  System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
            strPath = System.IO.Path.GetDirectoryName(strPath);

            /*
             * 新年/元旦 1月 
             * 元宵 二月
             * 端午 五月
             * 中秋 八月
             * 耶誕 十一月
             * **/
            this.imgFileName = strPath + "\\MCCL" + icurSMonth.ToString("D2") + ".JPG";
            // For icurSMonth 4 the name is first MCCL04.JPG. If the month's own file is missing,
            // March and April fall back to MCCL02, June and July to MCCL05, September and October
            // to MCCL08, and January and December to MCCL11. Months 2, 5, 8 and 11 have no
            // fallback.
            if (!System.IO.File.Exists(this.imgFileName))
            {
                switch (icurSMonth)
                {
                    case 3: 
                    case 4:
                        this.imgFileName = strPath + "\\MCCL02.JPG";
                        break;
                    case 6: 
                    case 7:
                        this.imgFileName = strPath + "\\MCCL05.JPG";
                        break;
                    case 9: 
                    case 10:
                        this.imgFileName = strPath + "\\MCCL08.JPG";
                        break;
                    case 1:
                    case 12:
                        this.imgFileName = strPath + "\\MCCL11.JPG";
                        break;
                }
            }

            // dil_BtnSelect calls this with null, so the method then creates its own Graphics and
            // disposes it at the end. A Graphics from a paint event belongs to the caller and is
            // left alone.
            if (e == null)
            {
                g = panLeft.CreateGraphics();
            }
            else
            {
                g = e.Graphics;
            }

            if (System.IO.File.Exists(this.imgFileName))
            {
                // The using block releases the image, and with it the file that Image.FromFile
                // keeps open.
                using (Image img = Image.FromFile(this.imgFileName))
                {
                    g.DrawImage(
                        img,
                        new Rectangle(new Point(0, 0), panLeft.Size));
                }
            }
            else
            {
                // With no picture file at all, the panel is filled blue.
                g.FillRectangle(
                    Brushes.Blue,
                    new Rectangle(new Point(0, 0), panLeft.Size));
            }

            if (e == null)
            {
                g.Dispose();
            }
        }

        private void panTop_Paint(object sender, PaintEventArgs e)
        {
            Graphics g;
            // The default green gradient covers any month outside the switch; each case disposes
            // it before replacing it.
            Brush gbrush = new LinearGradientBrush(new Point(0, 0), new Point(panTop.Width, panTop.Height), Color.FromArgb(255, 153, 204, 0), Color.FromArgb(255, 0, 128, 0));

            // Each gradient runs from the top-left to the bottom-right corner: February to April
            // go light to dark green, May to July lavender to violet, August to October yellow to
            // orange, and November to January light blue to cornflower blue.
            switch (icurSMonth)
            {
                case 2: 
                case 3: 
                case 4: 
                    gbrush.Dispose();
                    gbrush = new LinearGradientBrush(new Point(0, 0), new Point(panTop.Width, panTop.Height), Color.FromArgb(255, 153, 204, 0), Color.FromArgb(255, 0, 128, 0));
                    break;
                case 5:
                case 6:
                case 7:
                    gbrush.Dispose();
                    gbrush = new LinearGradientBrush(new Point(0, 0), new Point(panTop.Width, panTop.Height), Color.FromArgb(255, 204, 204, 255), Color.FromArgb(255, 204, 153, 255));
                    break;
                case 8:
                case 9:
                case 10:
                    gbrush.Dispose();
                    gbrush = new LinearGradientBrush(new Point(0, 0), new Point(panTop.Width, panTop.Height), Color.FromArgb(255, 255, 204, 0), Color.FromArgb(255, 255, 165, 0));
                    break;
                case 1: 
                case 11: 
                case 12:
                    gbrush.Dispose();
                    gbrush = new LinearGradientBrush(new Point(0, 0), new Point(panTop.Width, panTop.Height), Color.FromArgb(255, 153, 204, 255), Color.FromArgb(255, 100, 149, 237));
                    break;
            }

            // Same Graphics rule as panLeft_Paint: only a Graphics created here is disposed here.
            if (e == null)
            {
                g = panTop.CreateGraphics();
            }
            else
            {
                g = e.Graphics;
            }

            g.FillRectangle(gbrush, new Rectangle(new Point(0, 0), panTop.Size));

            gbrush.Dispose();
            if (e == null)
            {
                g.Dispose();
            }
        }

        private void panRight_Paint(object sender, PaintEventArgs e)
        {
            Graphics g;
            if (e == null)
            {
                g = panRight.CreateGraphics();
            }
            else
            {
                g = e.Graphics;
            }

            // The day list draws the whole grid; this method only supplies the Graphics.
            objDayInfoList.Paint(g);

            if (e == null)
            {
                g.Dispose();
            }
        }

        private void panToolbar_Paint(object sender, PaintEventArgs e)
        {
            // Unlike the other paint methods, this one has no null path and needs a real
            // PaintEventArgs.
            objBtnToolBarList.Paint(e.Graphics);
        }

        private void panRight_MouseDown(object sender, MouseEventArgs e)
        {
            // A click on the grid leaves toolbar mode and removes the toolbar highlight before the
            // day list handles the click position.
            objDayInfoList.Select(objDayInfoList.activeBtnIndexRow, objDayInfoList.activeBtnIndexCol);
            boolInToolBarList = false;
            objBtnToolBarList.UnSelect(objBtnToolBarList.activeBtnIndex);

            objDayInfoList.MouseDown(e);
        }

        private void panRight_Enter(object sender, EventArgs e)
        {
        }

        private void panRight_Leave(object sender, EventArgs e)
        {
            // Leaving the grid removes the day highlight, as panToolbar_Leave does for the toolbar
            // button.
            objDayInfoList.UnSelect(objDayInfoList.activeBtnIndexRow, objDayInfoList.activeBtnIndexCol);
        }

        private void panToolbar_MouseDown(object sender, MouseEventArgs e)
        {
            // A click on the toolbar enters toolbar mode and trims the lunar title to its month
            // part, as dil_LeaveDilEnterTBar does. It then unhighlights the grid before the
            // toolbar list handles the click.
            objBtnToolBarList.Select(objBtnToolBarList.activeBtnIndex);
            boolInToolBarList = true;

            string strDelim = "月";
            Char[] delimiter = strDelim.ToCharArray();
            string[] strArr = objDayInfoList.strLunarTitle.Split(delimiter);
            lblLunarTitle.Text = strArr[0] + strDelim;

            objDayInfoList.UnSelect(objDayInfoList.activeBtnIndexRow, objDayInfoList.activeBtnIndexCol);

            objBtnToolBarList.MouseDown(e);
        }

        private void panToolbar_Enter(object sender, EventArgs e)
        {
        }

        private void panToolbar_Leave(object sender, EventArgs e)
        {
            objBtnToolBarList.UnSelect(objBtnToolBarList.activeBtnIndex);
        }

        /// <summary>
        /// Static, so it exists before any form is built; it reads the BradeRa.Strings resources in
        /// this assembly for the font names and the media path.
        /// </summary>
        private static ResourceManager stringResources = new ResourceManager("BradeRa.Strings", Assembly.GetExecutingAssembly());
    }
}
