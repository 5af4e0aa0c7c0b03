/*
 * Shows the assigned object in a PropertyGrid that edits it directly, so edits stay however the
 * dialog closes; OK returns DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Se.AlteTec.Windows.Forms.Design
{
	/// <summary>
	/// A dialog showing a PropertyGrid for the value; the value is edited in place.
	/// </summary>
	public class PropertyGridEditorForm : Form
	{
		private PropertyGrid pg_value;
		private Button bt_close;

		public object Value
		{
			get{ return pg_value.SelectedObject; }
			set{ pg_value.SelectedObject = value; }
		}

		public PropertyGridEditorForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.pg_value = new PropertyGrid();
			this.bt_close = new Button();
			this.pg_value.Dock = DockStyle.Fill;
			this.bt_close.Text = "OK";
			this.bt_close.Dock = DockStyle.Bottom;
			this.bt_close.DialogResult = DialogResult.OK;
			this.AcceptButton = this.bt_close;
			this.ClientSize = new Size(320, 400);
			this.Controls.Add(this.pg_value);
			this.Controls.Add(this.bt_close);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.StartPosition = FormStartPosition.CenterParent;
		}
	}
}
