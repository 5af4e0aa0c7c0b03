/*
 * Hosts a MindFusion Overview control that fills a sizable, topmost tool window and shows the
 * flowchart passed to the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using MindFusion.Diagramming.WinForms;

namespace ProcessMapEditor
{
	public class ProcessMapOverview : System.Windows.Forms.Form
	{
		private MindFusion.Diagramming.WinForms.Overview ctrlOverview;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ProcessMapOverview(Object flowchart)
		{
			InitializeComponent();

			// This must follow InitializeComponent, which creates ctrlOverview and sets its
			// Document to null; the cast throws if the argument isn't a FlowChart.
			ctrlOverview.Document = (FlowChart)flowchart;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit dispose, not from the finalizer.
			if( disposing )
			{
				if(components != null)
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
			this.ctrlOverview = new MindFusion.Diagramming.WinForms.Overview();
			this.SuspendLayout();
			// 
			// ctrlOverview
			// 
			this.ctrlOverview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctrlOverview.Document = null;
			this.ctrlOverview.Location = new System.Drawing.Point(0, 0);
			this.ctrlOverview.Name = "ctrlOverview";
			this.ctrlOverview.Size = new System.Drawing.Size(292, 266);
			this.ctrlOverview.TabIndex = 0;
			// 
			// ProcessMapOverview
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.ctrlOverview);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "ProcessMapOverview";
			this.Text = "Overview";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
