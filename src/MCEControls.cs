/*
 * Draws a row of four toolbar cells and media-style buttons, and turns clicks and arrow, Enter and
 * Space keys into toolbar selection events. BtnToolBarList.Init must run before any other call on
 * the list: it splits the host control's width into four equal cells and creates the cell objects.
 * All cells share one static cell size. Select and UnSelect change a cell's state and invalidate
 * only that cell's area, so the host's paint handler can repaint it through Paint. MouseDown and
 * OnInput both end in Select, UnSelect or a ToolBarSelect event.
 */
namespace BradeRa
{
  using System;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;

  public enum Buttons
  {
    NotDefined = 0,
    /// <summary>
    /// Values built from this 0x100 offset sit above every key code in this enum, which all lie
    /// below 0x100, so the two kinds of value never overlap.
    /// </summary>
    AppCmdOffset = 0x100,
    /// <summary>
    /// The arrow, Enter and digit values match the Windows Forms Keys codes, so a Keys value can be
    /// cast straight to this enum.
    /// </summary>
    Left = 37,
    Right = 39,
    Up = 38,
    Down = 40,
    OK_Enter = 13,
    Back = AppCmdOffset + 1,
    Play = AppCmdOffset + 46,
    Pause = AppCmdOffset + 47,
    Stop = AppCmdOffset + 13,
    Record = AppCmdOffset + 48,
    Forward = AppCmdOffset + 49,
    Rewind = AppCmdOffset + 50,
    Skip = AppCmdOffset + 11,
    Replay = AppCmdOffset + 12,
    Mute = AppCmdOffset + 8,
    VolUp = AppCmdOffset + 10,
    VolDown = AppCmdOffset + 9,
    ChanUp = AppCmdOffset + 51,
    ChanDown = AppCmdOffset + 52,
    Digit0 = 48,
    /// <summary>
    /// Members after Digit0 count up automatically, so Digit1 is 49 and Digit9 is 57.
    /// </summary>
    Digit1,
    Digit2,
    Digit3,
    Digit4,
    Digit5,
    Digit6,
    Digit7,
    Digit8,
    Digit9,
    /// <summary>
    /// Equals Keys.Escape (27).
    /// </summary>
    Clear = 0x1B
  }

  public class MCEButton : Button
  {
    public MCEButton() { }
    protected override void OnPaint(PaintEventArgs e)
    {
      // Both end colours are replaced by the InterpolationColors blend set below; they only
      // satisfy the constructor.
      LinearGradientBrush lgBrush = new LinearGradientBrush(ClientRectangle, Color.FromArgb(0, 0, 0), Color.FromArgb(0, 0, 0), LinearGradientMode.Vertical);
      // The fill is dark, then light at the vertical middle, then dark again: green when focused,
      // blue otherwise.
      if (Focused)
      {
        ColorBlend cBlend = new ColorBlend(3);
        cBlend.Positions[0] = 0;
        cBlend.Positions[1] = 0.5F;
        cBlend.Positions[2] = 1;
        cBlend.Colors[0] = Color.FromArgb(33, 97, 33);
        cBlend.Colors[1] = Color.FromArgb(51, 153, 51);
        cBlend.Colors[2] = Color.FromArgb(33, 97, 33);
        lgBrush.InterpolationColors = cBlend;
      }
      else
      {
        ColorBlend cBlend = new ColorBlend(3);
        cBlend.Positions[0] = 0.00F;
        cBlend.Positions[1] = 0.50F;
        cBlend.Positions[2] = 1.00F;
        cBlend.Colors[0] = Color.FromArgb(0, 96, 161);
        cBlend.Colors[1] = Color.FromArgb(0, 153, 255);
        cBlend.Colors[2] = Color.FromArgb(0, 96, 161);
        lgBrush.InterpolationColors = cBlend;
      }
      e.Graphics.FillRectangle(lgBrush, ClientRectangle);
      lgBrush.Dispose();
      StringFormat sFormat = new StringFormat();
      // Only the horizontal part of TextAlign is honoured; every alignment value maps to Near,
      // Center or Far.
      switch (TextAlign)
      {
        case ContentAlignment.TopLeft:
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.BottomLeft:
          sFormat.Alignment = StringAlignment.Near;
          break;
        case ContentAlignment.TopCenter:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.BottomCenter:
          sFormat.Alignment = StringAlignment.Center;
          break;
        case ContentAlignment.TopRight:
        case ContentAlignment.MiddleRight:
        case ContentAlignment.BottomRight:
          sFormat.Alignment = StringAlignment.Far;
          break;
      }

      SolidBrush textBrush = new SolidBrush(ForeColor);
      // Text is always centred vertically. With a client height of 40 and a FontHeight of 16, it
      // is drawn in a band starting at y = 12.
      e.Graphics.DrawString(Text, Font, textBrush, new Rectangle(ClientRectangle.X, (ClientRectangle.Height - FontHeight) / 2, ClientRectangle.Width, FontHeight), sFormat);
      textBrush.Dispose();
      sFormat.Dispose();
    }
  }

  public class MCEMyPanel : Panel
  {
    public MCEMyPanel()
    {
      // User painting plus double buffering lets the panel draw into an off-screen buffer, which
      // avoids flicker on repaint.
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.DoubleBuffer, true);
    }
  }

  public abstract class BtnToolbarBase
  {
    /// <summary>
    /// Passed to Font as the GDI character set, so the Chinese labels get a GB2312 font.
    /// </summary>
    public const int GB2312_CHARSET = 134;
    public enum btnState
    {
      Normal,
      Selected
    }
    public enum btnType
    {
      Lookup,
      Today,
      Close,
      Help
    }
    /// <summary>
    /// Size of one toolbar cell, shared by every instance; BtnToolBarList.Init sets it.
    /// </summary>
    public static Size windowSize;

    /// <summary>
    /// Indexed by a cell's index (0 to 3), in the same order as btnType.
    /// </summary>
    public static readonly string[] btnText =  {
                                                   "搜索",
	                                                 "今日",
	                                                 "Close",
	                                                 "Help"
                                               };
    protected int index;
    internal Point location;
    internal btnState state;
    internal btnType btnValue;

    public void SetLocation(int c, int top, int left)
    {
      location.Y = top;
      location.X = left;
      index = c;
    }

    public virtual void Paint(Graphics gr)
    {
      // The cell rectangle is inset by 3 pixels on every side, which leaves a gap between
      // neighbouring cells.
      Rectangle r = new Rectangle(location, windowSize);
      r.Inflate(-3, -3);

      if (state == btnState.Normal)
      {
        // Color.Transparent.ToArgb() is 0x00FFFFFF, so OR-ing in 0x22 << 24 gives 0x22FFFFFF:
        // white at alpha 34, a faint outline.
        Pen p = new Pen(Color.FromArgb(0x22 << 24 | Color.Transparent.ToArgb()), 4);
        p.LineJoin = LineJoin.Round;
        gr.DrawRectangle(p, r);
        p.Dispose();
        return;
      }

      // A selected cell gets the same green gradient that MCEButton uses for focus.
      ColorBlend b = new ColorBlend(3);
      b.Positions[0] = 0;
      b.Positions[1] = 0.5F;
      b.Positions[2] = 1;
      b.Colors[0] = Color.FromArgb(33, 97, 33);
      b.Colors[1] = Color.FromArgb(51, 153, 51);
      b.Colors[2] = Color.FromArgb(33, 97, 33);

      LinearGradientBrush brush = new LinearGradientBrush(r, Color.FromArgb(0, 0, 0, 0), Color.FromArgb(0, 0, 0, 0), LinearGradientMode.Vertical);
      brush.InterpolationColors = b;
      gr.FillRectangle(brush, r);
      brush.Dispose();
    }
  }

  public class BtnToolBar : BtnToolbarBase
  {
    /// <summary>
    /// Font names and sizes come from MainForm.GetString. int.Parse throws if a size string is not
    /// a whole number, which would fail construction.
    /// </summary>
    private Font toolbarFont = new Font(MainForm.GetString("toolBarFontName"), int.Parse(MainForm.GetString("toolBarFontSize")), FontStyle.Bold, GraphicsUnit.Point);
    private Font toolbarChsFont = new Font(MainForm.GetString("toolBarChsFontName"), int.Parse(MainForm.GetString("toolBarChsFontSize")), FontStyle.Bold, GraphicsUnit.Point, GB2312_CHARSET);
    public BtnToolBar()
    {
      state = btnState.Normal;
    }

    public override void Paint(Graphics gr)
    {
      // Draws the background first, then the label is drawn on top of it.
      base.Paint(gr);
      StringFormat sFormat = new StringFormat();
      sFormat.Alignment = StringAlignment.Center;
      switch (index)
      {
        case 0:
        case 1:
          // The label is centred on the cell's horizontal middle and placed 3 pixels below
          // vertical centre. For a 40-pixel cell and a 20-pixel font, y = location.Y + 13.
          gr.DrawString(btnText[index], toolbarChsFont, Brushes.White, location.X + windowSize.Width / 2, location.Y + (windowSize.Height - toolbarChsFont.Height) / 2 + 3, sFormat);
          break;
        // Indices 2 and 3 have Latin labels, so they use the font without the GB2312 charset. An
        // index outside 0 to 3 draws no label.
        case 2:
        case 3:
          gr.DrawString(btnText[index], toolbarFont, Brushes.White, location.X + windowSize.Width / 2, location.Y + (windowSize.Height - toolbarFont.Height) / 2 + 3, sFormat);
          break;
      }
      sFormat.Dispose();
    }
  }

  public class BtnToolBarList
  {
    public class ToolBarSelectEventArgs : EventArgs
    {
      public readonly Keys KeyCode;
      public readonly int BtnIndex;
      public readonly int activeDilBtnRow;
      public readonly int activeDilBtnCol;

      public ToolBarSelectEventArgs(Keys keyCode, int btnIndex, int iDilBtnRow, int iDilBtnCol)
      {
        KeyCode = keyCode;
        BtnIndex = btnIndex;
        activeDilBtnRow = iDilBtnRow;
        activeDilBtnCol = iDilBtnCol;
      }
    }
    public delegate void ToolBarSelectEventHandler(object sender, ToolBarSelectEventArgs args);
    public event ToolBarSelectEventHandler ToolBarSelect;
    protected virtual void OnToolBarSelect(ToolBarSelectEventArgs e)
    {
      // With no subscriber the event is dropped.
      if (ToolBarSelect != null)
        ToolBarSelect(this, e);
    }
    public void FireToolBarSelectEvent(Keys keyCode, int btnIndex , int iDilBtnRow, int iDilBtnCol)
    {
      ToolBarSelectEventArgs tbsArgs = new ToolBarSelectEventArgs(keyCode, btnIndex, iDilBtnRow, iDilBtnCol);
      OnToolBarSelect(tbsArgs);
    }

    Size windowSize;
    BtnToolbarBase[] btns;
    Control ctrl;
    int selected;
  public int activeBtnIndex;
    public string strLunarTitle; 
    /// <summary>
    /// These two values are never set here; they are only passed on in every ToolBarSelect event.
    /// </summary>
    public int activeDilBtnIndexRow; // 当前点击区块的行
    public int activeDilBtnIndexCol; // 当前点击区块的列

    public void Init(Control ctrl)
    {
      this.ctrl = ctrl;
      windowSize = ctrl.Size;
      // Integer division drops any remainder. A 402-pixel-wide control gives four 100-pixel cells,
      // and the last 2 pixels belong to no cell.
      BtnToolbarBase.windowSize = new Size(windowSize.Width / 4, windowSize.Height);
      btns = new BtnToolbarBase[4];
      for (int i = 0; i < 4; i++)
      {
        btns[i] = new BtnToolBar();
        btns[i].btnValue = (BtnToolbarBase.btnType)i;
        btns[i].SetLocation(i, 0, i * BtnToolbarBase.windowSize.Width);
      }
    }

    /// <summary>
    /// Clears the previous cell, then marks the new one. Both areas are invalidated, so only those
    /// two cells repaint. An index outside 0 to 3 throws IndexOutOfRangeException.
    /// </summary>
    public void Select(int index)
    {
      btns[selected].state = BtnToolbarBase.btnState.Normal;
      ctrl.Invalidate(new Rectangle(btns[selected].location, BtnToolbarBase.windowSize));
      btns[index].state = BtnToolbarBase.btnState.Selected;
      ctrl.Invalidate(new Rectangle(btns[index].location, BtnToolbarBase.windowSize));
      selected = index;
      activeBtnIndex = index; //当前键盘操作的选框的索引
    }

    /// <summary>
    /// Unlike Select, this leaves selected and activeBtnIndex unchanged, so a later Up key
    /// reselects the same cell.
    /// </summary>
    public void UnSelect(int index)
    {
      btns[index].state = BtnToolbarBase.btnState.Normal;
      ctrl.Invalidate(new Rectangle(btns[index].location, BtnToolbarBase.windowSize));
    }

    public void Paint(Graphics gr)
    {
      for (int i = 0; i < 4; i++)
        btns[i].Paint(gr);

    }

    /// <summary>
    /// Returns the first cell containing the point. Rectangle.Contains excludes the right and
    /// bottom edges, so a point on a shared edge belongs to only one cell.
    /// </summary>
    private bool FindControlIndex(int x, int y, ref int index)
    {
      for (int i = 0; i < 4; i++)
      {
        Rectangle r = new Rectangle(btns[i].location, BtnToolbarBase.windowSize);
        if (r.Contains(x, y))
        {
          index = i;
          return true;
        }
      }
      return false;
    }

    public void MouseDown(MouseEventArgs e)
    {
      int index = 0;
      if (FindControlIndex(e.X, e.Y, ref index))
      {
        // A click selects the cell and then acts as Enter, so the event fires at once and the cell
        // is unselected again.
        Select(index);
        OnInput(Keys.Enter);
      }
    }

    public void OnInput(Keys keyCode)
    {
      switch (keyCode)
      {
        case Keys.Up:
          // Up re-highlights the remembered cell, which brings focus back into the toolbar.
          Select(activeBtnIndex);
          break;
        case Keys.PageUp:
        case Keys.PageDown:
        case Keys.Down:
          UnSelect(activeBtnIndex);
          break;

        case Keys.Left:
          // Left and Right keep the index between 0 and 3 instead of wrapping around.
          if (activeBtnIndex == 0)
            activeBtnIndex = 0;
          else
            activeBtnIndex--;
          Select(activeBtnIndex);

          break;
        case Keys.Right:
          if (activeBtnIndex == 3)
            activeBtnIndex = 3;
          else
            activeBtnIndex++;

          Select(activeBtnIndex);
          break;
        case Keys.Enter:
        case Keys.Space:
          // Every button type is handled the same way: the cell is unselected, then the event is
          // raised. The event reports Keys.Enter even when Space was pressed.
          switch (btns[activeBtnIndex].btnValue)
          {
            case BtnToolbarBase.btnType.Lookup:
              UnSelect(activeBtnIndex);
              FireToolBarSelectEvent(Keys.Enter, (int)BtnToolbarBase.btnType.Lookup
                 , activeDilBtnIndexRow, activeDilBtnIndexCol);
              break;
            case BtnToolbarBase.btnType.Today:
              UnSelect(activeBtnIndex);
              FireToolBarSelectEvent(Keys.Enter, (int)BtnToolbarBase.btnType.Today
                 , activeDilBtnIndexRow, activeDilBtnIndexCol);
              break;
            case BtnToolbarBase.btnType.Close:
              UnSelect(activeBtnIndex);
              FireToolBarSelectEvent(Keys.Enter, (int)BtnToolbarBase.btnType.Close
                 , activeDilBtnIndexRow, activeDilBtnIndexCol);
              break;
            case BtnToolbarBase.btnType.Help:
              UnSelect(activeBtnIndex);
              FireToolBarSelectEvent(Keys.Enter, (int)BtnToolbarBase.btnType.Help
                 , activeDilBtnIndexRow, activeDilBtnIndexCol);
              break;
          }
          break;
        // Home and End are accepted but do nothing, and any key not listed is ignored.
        case Keys.Home:

        case Keys.End:
          break;
      }
    }
  }
}
