/*
 * Builds a fixed-size, centred help dialog from two controls: a label holding the localized key
 * list and a single button whose DialogResult of OK ends the modal loop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradeRa
{
	/// <summary>
	/// Modal dialog listing the keys the calendar answers; OK, Enter or Escape closes it.
	/// </summary>
	public class HelpForm : System.Windows.Forms.Form
	{
		public HelpForm()
		{
			this.Text = MainForm.GetString("helpTitle");
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(520, 230);

			Label lblHelp = new Label();
			lblHelp.Text = MainForm.GetString("helpText");
			lblHelp.Location = new Point(15, 15);
			lblHelp.Size = new Size(490, 160);

			MCEButton btnOK = new MCEButton();
			btnOK.Text = MainForm.GetString("okText");
			btnOK.ForeColor = Color.White;
			btnOK.TextAlign = ContentAlignment.MiddleCenter;
			btnOK.Location = new Point(215, 185);
			btnOK.Size = new Size(90, 30);
			btnOK.DialogResult = DialogResult.OK;

			this.Controls.Add(lblHelp);
			this.Controls.Add(btnOK);
			// The one button is both AcceptButton and CancelButton, so Enter and Escape both press
			// it, and both close the dialog with OK.
			this.AcceptButton = btnOK;
			this.CancelButton = btnOK;
		}
	}
}
