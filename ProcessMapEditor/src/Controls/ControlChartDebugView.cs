/*
 * A user control for inspecting the boxes of an assigned flow chart: a drop-down lists them and a
 * property grid shows the chosen one. Assigning a different chart, or clicking Refresh, rebuilds
 * the list from the chart's current boxes. Choosing an entry hands that box object to the grid.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace ProcessMapEditor.Controls
{
	public class ControlChartDebugView : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.ComboBox cb_item;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button bu_refresh;

		private MindFusion.Diagramming.WinForms.FlowChart _flowChart;
		[CLSCompliant(false)]
		public MindFusion.Diagramming.WinForms.FlowChart FlowChart
		{
			get { return _flowChart; }
			set
			{
				// Assigning the same instance again does nothing, so boxes added later only appear
				// after Refresh.
				if (!object.ReferenceEquals (_flowChart, value))
				{
					_flowChart = value;
					InitFlowChart ();
				}
			}
		}

		public ControlChartDebugView() : this (null)
		{}

		public ControlChartDebugView (IContainer container)
		{
			if (container != null)
				container.Add (this);

			//
			// Required for Windows.Forms Class Composition Designer support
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.cb_item = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bu_refresh = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.CommandsVisibleIfAvailable = true;
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.LargeButtons = false;
            this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 24);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(360, 320);
            this.propertyGrid1.TabIndex = 0;
            this.propertyGrid1.Text = "propertyGrid1";
            this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
            this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // cb_item
            // 
            this.cb_item.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_item.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_item.Location = new System.Drawing.Point(0, 0);
            this.cb_item.Name = "cb_item";
            this.cb_item.Size = new System.Drawing.Size(285, 21);
            this.cb_item.TabIndex = 1;
            this.cb_item.SelectedIndexChanged += new System.EventHandler(this.cb_item_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cb_item);
            this.panel1.Controls.Add(this.bu_refresh);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(360, 24);
            this.panel1.TabIndex = 2;
            // 
            // bu_refresh
            // 
            this.bu_refresh.Dock = System.Windows.Forms.DockStyle.Right;
            this.bu_refresh.Location = new System.Drawing.Point(285, 0);
            this.bu_refresh.Name = "bu_refresh";
            this.bu_refresh.Size = new System.Drawing.Size(75, 24);
            this.bu_refresh.TabIndex = 2;
            this.bu_refresh.Text = "Refresh";
            this.bu_refresh.Click += new System.EventHandler(this.bu_refresh_Click);
            // 
            // ControlChartDebugView
            // 
            this.Controls.Add(this.propertyGrid1);
            this.Controls.Add(this.panel1);
            this.Name = "ControlChartDebugView";
            this.Size = new System.Drawing.Size(360, 344);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		
		private void InitFlowChart()
		{
			// Clearing first means a null chart leaves an empty list.
			cb_item.Items.Clear ();
			
			if (FlowChart != null)
			{
				// The items are the Box objects themselves, so the drop-down shows each through
				// its ToString.
				foreach (MindFusion.Diagramming.WinForms.Box boxItem in FlowChart.Boxes)
					cb_item.Items.Add (boxItem);
			}
		}

		private void bu_refresh_Click(object sender, System.EventArgs e)
		{
			InitFlowChart ();
		}

		private void cb_item_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The grid gets the live box, so edits there change the chart's box; with no selection
			// it gets null and shows nothing.
			propertyGrid1.SelectedObject = cb_item.SelectedItem;
		}
	}
}
