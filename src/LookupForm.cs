/*
 * Collects a year, month and day in three text boxes set in one row, each followed by its
 * localized label, above OK and Cancel buttons. OK parses the boxes into the public number fields,
 * clears boolCancelled and closes. Cancel and Escape close through the button's DialogResult and
 * leave boolCancelled true. The caller therefore checks boolCancelled after the dialog returns,
 * before it reads the numbers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradeRa
{
	/// <summary>
	/// Modal dialog asking for a solar date. The numbers go over as typed, an empty field or one
	/// that is no number counting as 0: DayInfoList.Fill42DayCells decides what they mean.
	/// </summary>
	public class LookupForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays true unless OK is clicked, so closing by Cancel, Escape or the title bar all read
		/// as cancelled.
		/// </summary>
		public bool boolCancelled = true;
		public int iSYearNum;
		public int iSMonthNum;
		public int iSDayNum;

		private TextBox txtYear = new TextBox();
		private TextBox txtMonth = new TextBox();
		private TextBox txtDay = new TextBox();

		public LookupForm()
		{
			this.Text = MainForm.GetString("lookupTitle");
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(330, 100);

			AddField(txtYear, "yearName", 10, 60);
			AddField(txtMonth, "monthName", 120, 40);
			AddField(txtDay, "dayName", 210, 40);

			MCEButton btnOK = AddButton("okText", 70);
			btnOK.Click += new EventHandler(btnOK_Click);
			MCEButton btnCancel = AddButton("cancelText", 170);
			btnCancel.DialogResult = DialogResult.Cancel;

			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
		}

		/// <summary>
		/// The label goes 5 pixels right of its box: the year box spans 10 to 70, so its label
		/// starts at 75.
		/// </summary>
		private void AddField(TextBox txt, string labelKey, int left, int width)
		{
			txt.Location = new Point(left, 15);
			txt.Size = new Size(width, 24);
			Label lbl = new Label();
			lbl.Text = MainForm.GetString(labelKey);
			lbl.Location = new Point(left + width + 5, 18);
			lbl.Size = new Size(30, 20);
			this.Controls.Add(txt);
			this.Controls.Add(lbl);
		}

		private MCEButton AddButton(string textKey, int left)
		{
			MCEButton btn = new MCEButton();
			btn.Text = MainForm.GetString(textKey);
			btn.ForeColor = Color.White;
			btn.TextAlign = ContentAlignment.MiddleCenter;
			btn.Location = new Point(left, 55);
			btn.Size = new Size(90, 30);
			this.Controls.Add(btn);
			return btn;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			iSYearNum = ToNumber(txtYear.Text);
			iSMonthNum = ToNumber(txtMonth.Text);
			iSDayNum = ToNumber(txtDay.Text);
			boolCancelled = false;
			this.Close();
		}

		/// <summary>
		/// int.TryParse also fails on text out of the int range, which then counts as 0 like an
		/// empty field.
		/// </summary>
		private static int ToNumber(string text)
		{
			int number;
			return int.TryParse(text, out number) ? number : 0;
		}
	}
}
