/*
 * A dialog for picking an SVG file from one directory shared by every instance, previewing it and
 * handing back the chosen file name. The static SvgImagePath must be set before the list is
 * filled, and the DirectoryInfo built from it is cached until the path changes. Setting
 * SelectedImageName refills the drop-down and selects the matching file. Each selection loads and
 * draws that file with relative image references resolved against the directory. Ok stores the
 * selected file's name in the field that SelectedImageName reads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;

using ProcessMapEditor.Data.MapItems;
using ProcessMapEditor.Data.Templates;
using Se.AlteTec.Drawing.Svg;

namespace ProcessMapEditor.Data.Design
{
	/// <summary>
	/// Summary description for ProcessMapSvgInfoEditorForm.
	/// </summary>
	public class ProcessMapSvgInfoEditorForm : System.Windows.Forms.Form
	{

		private Se.AlteTec.Drawing.Svg.SvgPictureBox pictureBox1;
		private System.Windows.Forms.Button bu_ok;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Button bu_cancel;
		private System.ComponentModel.Container components = null;
		private static string _svgImagePath;
		private static DirectoryInfo _svgImageDirectory;

		private System.Windows.Forms.CheckBox cb_fitToWindow;
		private string _selectedImageName = null;
		
		/// <summary>
		/// Directory path to <b>where</b> the svgImages are residing.
		/// </summary>
		public static string SvgImagePath
		{
			get
			{
				return _svgImagePath;
			}
			set
			{
				_svgImagePath = value;
				// Reset SvgImageDirectory at next reference
				_svgImageDirectory = null;
			}
		}

		/// <summary>
		/// Get & Cache the directory info
		/// </summary>
		private static DirectoryInfo SvgImageDirectory
		{
			get
			{
				if(_svgImageDirectory == null)
				{
					// DirectoryInfo throws ArgumentNullException for a null path, so SvgImagePath
					// has to be set before the list is filled.
					_svgImageDirectory = new DirectoryInfo(SvgImagePath);
				}
				return _svgImageDirectory;
			}
		}

		/// <summary>
		/// The SelectedImage Filename if set.
		/// </summary>
		public string SelectedImageName
		{
			get
			{
				return _selectedImageName;
			}
			set
			{
				// The list is rebuilt before matching, so files added to the directory since the
				// last opening are offered too.
				this.UpdateCombobox();
				_selectedImageName = value;
				FileInfo[] fileInfos = comboBox1.DataSource as FileInfo[];
				if(fileInfos == null)
				{
					return;
				}
				foreach(FileInfo fileInfo in fileInfos)
				{
					// Exact, case-sensitive comparison on the bare file name; with no match the
					// value is still stored but the selection is not changed here.
					if(fileInfo.Name.Equals(_selectedImageName))
					{
						comboBox1.SelectedItem = fileInfo;
						return;
					}
				}
			}
		}

		public ProcessMapSvgInfoEditorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			this.pictureBox1 = new Se.AlteTec.Drawing.Svg.SvgPictureBox();
			this.bu_ok = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.bu_cancel = new System.Windows.Forms.Button();
			this.panel2 = new System.Windows.Forms.Panel();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cb_fitToWindow = new System.Windows.Forms.CheckBox();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Location = new System.Drawing.Point(0, 40);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(292, 193);
			this.pictureBox1.SvgDocument = null;
			this.pictureBox1.TabIndex = 0;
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
			// panel1
			// 
			this.panel1.Controls.Add(this.cb_fitToWindow);
			this.panel1.Controls.Add(this.bu_cancel);
			this.panel1.Controls.Add(this.bu_ok);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 233);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(292, 40);
			this.panel1.TabIndex = 2;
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
			// panel2
			// 
			this.panel2.Controls.Add(this.comboBox1);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(292, 40);
			this.panel2.TabIndex = 3;
			// 
			// comboBox1
			// 
			this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);

			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Location = new System.Drawing.Point(80, 8);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(208, 21);
			this.comboBox1.TabIndex = 1;
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "SvgImage";
			// 
			// cb_fitToWindow
			// 
			this.cb_fitToWindow.Location = new System.Drawing.Point(8, 8);
			this.cb_fitToWindow.Name = "cb_fitToWindow";
			this.cb_fitToWindow.TabIndex = 3;
			this.cb_fitToWindow.Text = "FitToWindow";
			this.cb_fitToWindow.CheckedChanged += new System.EventHandler(this.cb_fitToWindow_CheckedChanged);
			// 
			// ProcessMapSvgInfoEditorForm
			// 
			this.AcceptButton = this.bu_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bu_cancel;
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Name = "ProcessMapSvgInfoEditorForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ProcessMapSvgInfoEditorForm";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Private functions
		/// <summary>
		/// Clears and repopulates the combobox
		/// </summary>
		private void UpdateCombobox()
		{
			this.comboBox1.DataSource = null;
			// A missing directory leaves the list empty instead of throwing.
			if(SvgImageDirectory != null && SvgImageDirectory.Exists)
			{
				this.comboBox1.DataSource = SvgImageDirectory.GetFiles("*.svg");
				this.comboBox1.DisplayMember = "Name";
			}
		}

		private void bu_ok_Click(object sender, System.EventArgs e)
		{
			FileInfo fileInfo = this.comboBox1.SelectedItem as FileInfo;
			if(fileInfo != null)
			{
				_selectedImageName = fileInfo.Name;
			}
			this.DialogResult = DialogResult.OK;
			// Hidden rather than closed, so the caller can still read SelectedImageName and show
			// the same instance again.
			this.Hide();
		}

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FileInfo fileInfo = this.comboBox1.SelectedItem as FileInfo;
			if(fileInfo != null)
			{
				StreamReader streamReader = null;
				
				try
				{
					streamReader = fileInfo.OpenText();

					string xmlData = streamReader.ReadToEnd();
					// Group 1 is the attribute opening with its leading space, group 2 the value
					// up to the next double quote, group 3 the closing quote; only group 2 is
					// rewritten.
					xmlData = Regex.Replace(xmlData, @"( xlink:href="")([^""]+)("")", 
						new MatchEvaluator(FixHrefsInXmlData));

					SvgDocument svgDocument = SvgDocument.GetFromXml(xmlData);
					this.pictureBox1.SvgDocument = svgDocument;
				}
				catch(Exception ex)
				{
					Se.AlteTec.BaseException.ShowMessageBox(ex, this, "", "Error drawing Svg document"); //##Symbol##
				}
				finally
				{
					// Closed in finally so the file is released even when parsing or drawing
					// fails.
					if(streamReader != null)
					{
						streamReader.Close();
					}
				}
			}
		}

		/// <summary>
		/// For the match  xlink:href="arrow.png" the path &lt;directory&gt;/arrow.png is checked;
		/// if that file exists the value becomes its full path, otherwise, or if building the path
		/// throws, the text is returned as matched.
		/// </summary>
		private static string FixHrefsInXmlData(Match m)
		{
			string partOne = m.Groups[1].Value;
			string fileName = m.Groups[2].Value;
			string partThree = m.Groups[3].Value;

			try
			{
				FileInfo fileInfo = new FileInfo(SvgImageDirectory.FullName+"/"+fileName);
				
				if(fileInfo.Exists)
				{
					fileName = fileInfo.FullName;
				}
			}
			catch{}

			return partOne + fileName + partThree;
		}

		private void cb_fitToWindow_CheckedChanged(object sender, System.EventArgs e)
		{
			pictureBox1.SizeMode = cb_fitToWindow.Checked?System.Windows.Forms.PictureBoxSizeMode.StretchImage:System.Windows.Forms.PictureBoxSizeMode.Normal;
		}
		#endregion
	}
}
