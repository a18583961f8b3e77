/*
 * Base class for the UI tests: each test instance creates a MainForm with no arguments, shows it
 * in the constructor and disposes it in Dispose, which xUnit calls after every test. The helpers
 * reach MainForm's private fields and handlers by name through reflection, so renaming one breaks
 * the tests at run time, not at compile time. Key, ClickCell and ClickToolbar call the handlers
 * directly, with no real input messages.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BradeRa;
using Xunit;

namespace BradeRa.Tests
{
	/// <summary>
	/// A MainForm created and shown as Main does, driven through its own private handlers.
	/// </summary>
	public class Running : IDisposable
	{
		protected readonly MainForm form = new MainForm(new string[0]);

		public Running()
		{
			form.Show();
		}

		public void Dispose()
		{
			form.Dispose();
		}

		protected object Field(string name)
		{
			return typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
		}

		protected void Call(string method, params object[] args)
		{
			// Finds only non-public instance methods, which is where the event handlers are.
			typeof(MainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
		}

		protected DayInfoList Days { get { return (DayInfoList)Field("objDayInfoList"); } }
		protected BtnToolBarList Toolbar { get { return (BtnToolBarList)Field("objBtnToolBarList"); } }
		protected bool InToolbar { get { return form.boolInToolBarList; } }

		protected string Text(string label)
		{
			return ((Label)Field(label)).Text;
		}

		protected void Key(Keys key)
		{
			Call("MainForm_KeyDown", form, new KeyEventArgs(key));
		}

		protected void Show(int year, int month, int day)
		{
			Days.Fill42DayCellsWithFocus(year, month, day);
		}

		protected void AssertShown(int year, int month, int day)
		{
			// Checks the list's current date and the year and month labels the user sees.
			Assert.Equal(new DateTime(year, month, day), new DateTime(Days.iCurrentSYear, Days.iCurrentSMonth, Days.iCurrentSDay));
			Assert.Equal(year.ToString(), Text("lblSYear"));
			Assert.Equal(month.ToString(), Text("lblSMonth"));
		}

		/// <summary>A mouse click on the grid panel, in the middle of the cell at row, col.</summary>
		protected void ClickCell(int row, int col)
		{
			Size cell = DayInfoBase.windowSize;
			// Cells are windowSize apart from the panel origin, so the point is (col × width +
			// width / 2, row × height + height / 2).
			Call("panRight_MouseDown", form, new MouseEventArgs(MouseButtons.Left, 1, col * cell.Width + cell.Width / 2, row * cell.Height + cell.Height / 2, 0));
		}

		protected void ClickToolbar(int index)
		{
			Size button = BtnToolbarBase.windowSize;
			Call("panToolbar_MouseDown", form, new MouseEventArgs(MouseButtons.Left, 1, index * button.Width + button.Width / 2, button.Height / 2, 0));
		}

		/// <summary>
		/// Runs act, which opens a modal dialog; once the dialog shows, answer gets it and closes it.
		/// </summary>
		protected static void WithDialog<T>(Action act, Action<T> answer) where T : Form
		{
			bool seen = false;
			// A Windows Forms timer ticks on this thread's message loop, which the modal dialog in
			// act keeps running, so the handler can find and answer the dialog while act is still
			// blocked.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
				{
					T dialog = open as T;
					if (dialog != null && dialog.Visible)
					{
						timer.Stop();
						seen = true;
						answer(dialog);
						return;
					}
				}
			};
			timer.Start();
			act();
			timer.Dispose();
			// Fails if act returned without the dialog ever being visible.
			Assert.True(seen);
		}

		protected static void SetField(object owner, string name, string text)
		{
			((TextBox)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner)).Text = text;
		}
	}
}
