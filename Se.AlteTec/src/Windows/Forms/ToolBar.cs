/*
 * A panel docked at the top that lays out its ToolBarButtons in a single row and relays their
 * clicks as ButtonClick. A change to the Buttons list only marks the layout stale and invalidates.
 * The next paint then rebuilds the child controls and resizes the bar before drawing. Buttons
 * reach the shared ToolTip and ImageList through their parent.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Se.AlteTec.Windows.Forms
{
	[DefaultEvent("ButtonClick")]
	public class ToolBar : Panel
	{
		public ToolBarAppearance Appearance;
		public bool DropDownArrows;

		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[MergableProperty(false)]
		public ToolBarButtonList Buttons
		{
			get { return _buttons; }
		}

		public ImageList ImageList
		{
			get { return _imageList; }
			set { _imageList = value; }
		}
	
		[DefaultValue(true)]
		public bool ShowToolTips 
		{
			get{ return ToolTip.Active; }
			set{ ToolTip.Active = value; }
		}

		
		protected internal ToolTip ToolTip
		{
			get{ return toolTip1;}
		}
		
		private ToolBarButtonList _buttons = new ToolBarButtonList();
		private ImageList _imageList;
		private ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		public ToolBar()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Dock = System.Windows.Forms.DockStyle.Top;
			Buttons.CollectionChanged += new EventHandler(Buttons_CollectionChanged);
		}

		private bool _needsRelayout = true;

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_needsRelayout)
				DoLayout();
			base.OnPaint(e);
		}

		#region Size
		private int PreferredWidth
		{
			get
			{
				// Adds up the button widths, the border and 2 pixels: three 22-pixel buttons with
				// a 1-pixel border give 66 + 1 + 2 = 69.
				int w = 0;
				foreach (ToolBarButton button in Buttons)
					w += button.Width;
				switch (BorderStyle)
				{
					case BorderStyle.FixedSingle:
						w += SystemInformation.BorderSize.Width; break;
					case BorderStyle.Fixed3D:
						w += SystemInformation.Border3DSize.Width; break;
				}
				w += 2;
				return w;
			}
		}

		private int PreferredHeight
		{
			get
			{
				// Starts from the default 22 pixels, so an empty toolbar still keeps a button row.
				int h = ToolBarButton.DefaultButtonHeight;
				foreach (ToolBarButton button in Buttons)
					h = Math.Max(h, button.Height);
				
				switch (BorderStyle)
				{
					case BorderStyle.FixedSingle:
						h += SystemInformation.BorderSize.Height; break;
					case BorderStyle.Fixed3D:
						h += SystemInformation.Border3DSize.Height; break;
				}
				h+=4;
				return h;
			}
		}
		#endregion

		#region Events
		
		public event ToolBarButtonClickEventHandler ButtonClick;

		protected internal void OnButtonClick(ToolBarButtonClickEventArgs e)
		{
			if (ButtonClick != null)
				ButtonClick(this, e);
		}
		#endregion

		#region Layout
		private void DoLayout()
		{
			// Clearing and re-adding every button keeps the child controls in list order. Buttons
			// are placed left to right from (1, 2) with no gaps.
			Controls.Clear();
			Size = new Size(PreferredWidth, PreferredHeight);

			int x = 1;
			int y = 2;
			foreach (ToolBarButton b in Buttons)
			{
				b.Location = new Point(x, y);
				Controls.Add(b);
				x += b.Width;
			}
			_needsRelayout = false;
		}

		private void Buttons_CollectionChanged(object sender, EventArgs e)
		{
			_needsRelayout = true;
			Invalidate();
		}
#endregion
	}
}
