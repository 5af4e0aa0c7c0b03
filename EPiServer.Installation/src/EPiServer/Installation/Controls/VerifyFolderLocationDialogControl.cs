/*
 * A fixed-size dialog that shows a confirmation text above an editable path and an Ok button.
 * DialogTitle, ConfirmationText and SelectedPath pass straight through to the caption, the label
 * and the text box, so SelectedPath holds whatever the user typed once the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EPiServer.Installation.Controls
{
	/// <summary>
	/// Asks the user to confirm, or correct, the folder that files are copied to.
	/// </summary>
	public class VerifyFolderLocationDialogControl : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelConfirmation;
		private System.Windows.Forms.TextBox textBoxPath;
		private System.Windows.Forms.Button buttonOk;

		public VerifyFolderLocationDialogControl()
		{
			this.labelConfirmation = new System.Windows.Forms.Label();
			this.textBoxPath = new System.Windows.Forms.TextBox();
			this.buttonOk = new System.Windows.Forms.Button();
			// Layout is suspended while the children are placed and added, and ResumeLayout(false)
			// at the end resumes it without forcing an immediate layout pass.
			this.SuspendLayout();

			this.labelConfirmation.Location = new System.Drawing.Point(16, 16);
			this.labelConfirmation.Size = new System.Drawing.Size(400, 56);

			this.textBoxPath.Location = new System.Drawing.Point(16, 80);
			this.textBoxPath.Size = new System.Drawing.Size(400, 20);

			// With the default 75-pixel button width, x = 341 ends the button at 416, the right
			// edge of the label and text box (16 + 400).
			this.buttonOk.Location = new System.Drawing.Point(341, 112);
			this.buttonOk.Text = "Ok";
			// A button with a DialogResult closes a dialog shown with ShowDialog and returns OK
			// without needing a click handler.
			this.buttonOk.DialogResult = DialogResult.OK;

			// Enter pressed in the text box also presses Ok, so typing a path and pressing Enter
			// confirms it.
			this.AcceptButton = this.buttonOk;
			this.ClientSize = new System.Drawing.Size(432, 148);
			this.Controls.Add(this.labelConfirmation);
			this.Controls.Add(this.textBoxPath);
			this.Controls.Add(this.buttonOk);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		public string DialogTitle
		{
			get { return this.Text; }
			set { this.Text = value; }
		}
		public string ConfirmationText
		{
			get { return this.labelConfirmation.Text; }
			set { this.labelConfirmation.Text = value; }
		}
		public string SelectedPath
		{
			get { return this.textBoxPath.Text; }
			set { this.textBoxPath.Text = value; }
		}
	}
}
