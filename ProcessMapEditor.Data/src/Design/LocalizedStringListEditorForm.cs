/*
 * Lets a user edit the language and text pairs of a LocalizedStringList in a two-column grid.
 * Setting List fills the grid from the list. Ok clears the list, refills it from the grid rows,
 * and hides the dialog with DialogResult.OK, while Cancel leaves the list untouched.
 */
using System;
using System.Windows.Forms;

namespace ProcessMapEditor.Data.Design
{
	/// <summary>
	/// Dialog that edits a LocalizedStringList in place: one row per language, and Ok writes the
	/// rows back into the list.
	/// </summary>
	public class LocalizedStringListEditorForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGridView grid;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button bu_ok;
		private System.Windows.Forms.Button bu_cancel;
		private LocalizedStringList _list;

		/// <summary>
		/// The list to edit; null shows no rows and Ok changes nothing.
		/// </summary>
		public LocalizedStringList List
		{
			set
			{
				_list = value;
				// Clearing first keeps the rows of a previously assigned list from showing when
				// the dialog is reused.
				grid.Rows.Clear();
				if(_list != null)
				{
					foreach(LocalizedString localizedString in _list)
					{
						grid.Rows.Add(localizedString.LanguageId, localizedString.Value);
					}
				}
			}
		}

		public LocalizedStringListEditorForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.grid = new System.Windows.Forms.DataGridView();
			this.panel1 = new System.Windows.Forms.Panel();
			this.bu_ok = new System.Windows.Forms.Button();
			this.bu_cancel = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.Columns.Add("languageId", "Language");
			this.grid.Columns.Add("value", "Text");
			this.grid.Columns[1].AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.Name = "grid";
			this.grid.TabIndex = 0;
			// 
			// bu_ok
			// 
			this.bu_ok.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.bu_ok.Location = new System.Drawing.Point(136, 8);
			this.bu_ok.Name = "bu_ok";
			this.bu_ok.TabIndex = 1;
			this.bu_ok.Text = "Ok";
			this.bu_ok.Click += new System.EventHandler(this.bu_ok_Click);
			// 
			// bu_cancel
			// 
			this.bu_cancel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.bu_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_cancel.Location = new System.Drawing.Point(216, 8);
			this.bu_cancel.Name = "bu_cancel";
			this.bu_cancel.TabIndex = 2;
			this.bu_cancel.Text = "Cancel";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.bu_cancel);
			this.panel1.Controls.Add(this.bu_ok);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(292, 40);
			this.panel1.TabIndex = 1;
			// 
			// LocalizedStringListEditorForm
			// 
			this.AcceptButton = this.bu_ok;
			this.CancelButton = this.bu_cancel;
			this.ClientSize = new System.Drawing.Size(292, 233);
			this.ControlBox = false;
			this.Controls.Add(this.grid);
			this.Controls.Add(this.panel1);
			this.Name = "LocalizedStringListEditorForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "LocalizedStringListEditorForm";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Private functions
		private void bu_ok_Click(object sender, System.EventArgs e)
		{
			if(_list != null)
			{
				// Rows without a language are dropped.
				_list.Clear();
				foreach(DataGridViewRow row in grid.Rows)
				{
					// The grid's trailing new row and rows with an empty language cell give null
					// or empty here, so they are skipped, while the text cell may still be null.
					string languageId = row.Cells[0].Value as string;
					if(languageId != null && languageId.Length > 0)
					{
						_list.Add(new LocalizedString(row.Cells[1].Value as string, languageId));
					}
				}
			}
			this.DialogResult = DialogResult.OK;
			this.Hide();
		}
		#endregion
	}
}
