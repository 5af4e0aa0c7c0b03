/*
 * A drop-down toolbar button that opens a color well just below itself and shows the chosen color
 * as a strip under its icon. Each click toggles the well: AddWell places it as the topmost child
 * of the nearest enclosing Form or IOuterContainer, and RemoveWell takes it out again. When the
 * well reports a selection, the button closes it, redraws its image and raises its Click event,
 * which the base button forwards to the toolbar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;

namespace Se.AlteTec.Windows.Forms
{
	public class ColorPickerToolbarButton : ToolBarButton
	{
		private ColorPickerWell _well;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;

		private Control _containingControl;
		private ColorPickerToolbarButtonTypes _colorPickerToolbarButtonType;

		public string AutomaticButtonText
		{
			get { return _well.AutomaticButtonText; }
			set { _well.AutomaticButtonText = value; }
		}
		

		private Control ContainingControl
		{
			get 
			{
				// Walks up from the parent toolbar to the first Form or IOuterContainer and caches
				// the result. OnParentChanged clears the cache.
				if (_containingControl == null)
				{
					Control o = ToolBar;
					while (o != null && !(o is Form) && !(o is IOuterContainer))
						o = o.Parent;
					_containingControl = o;
				}
				return _containingControl;
			}
		}

		public ColorPickerToolbarButtonTypes ColorPickerToolbarButtonType
		{
			get{ return _colorPickerToolbarButtonType; }
			set{ _colorPickerToolbarButtonType = value;	}
		}
		
		[DefaultValue(typeof(Color), "Empty")] 
		public Color SelectedColor
		{
			get{ return _well.SelectedColor; }
			set
			{ 
				// Redraws only when the color actually changes, because UpdateImage allocates a
				// new bitmap each time.
				if (value != SelectedColor)
				{
					_well.SelectedColor = value;
					UpdateImage();
				}
			}
		}

		[ReadOnly(true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new ToolBarButtonStyle Style
		{
			get{ return base.Style; }
			set{ base.Style = value;}
		}

		private Image ColorImage
		{
			get
			{
				// ColorPickerToolbarButtonType values are used directly as indexes into the image
				// list; null when the list lacks the image.
				if ((int)ColorPickerToolbarButtonType >= imageList1.Images.Count)
					return null;
				return imageList1.Images[(int)ColorPickerToolbarButtonType];
			}
		}

		
		[DefaultValue(null)]
		public Color[] AvailableColors
		{
			get
			{
				if (_well != null)
					return _well.AvailableColors;
				return _availableColors;
			}
			set
			{
				if (_well != null)
					_well.AvailableColors = value;
				_availableColors = value;
			}
		}
		private Color[] _availableColors;


		public ColorPickerToolbarButton()
		{
			InitializeComponent();
			_well.AvailableColors = _availableColors;
			UpdateImage();
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ColorPickerToolbarButton));
			this._well = new Se.AlteTec.Windows.Forms.ColorPickerWell();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			// 
			// _well
			// 
			this._well.Location = new System.Drawing.Point(200, 17);
			this._well.Name = "_well";
			this._well.SelectedColor = System.Drawing.Color.Empty;
			this._well.Size = new System.Drawing.Size(8, 8);
			this._well.TabIndex = 0;
			this._well.Visible = true;
			this._well.ColorSelected += new EventHandler(_well_ColorSelected);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 13);
			try
			{
				this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			}
			catch (System.Resources.MissingManifestResourceException)
			{
				// The image resources are not shipped: the list stays empty and only the color is drawn.
			}
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ColorPickerToolbarButton
			// 
			Size = new Size(33, 22);
			Style = ToolBarButtonStyle.DropDownButton;
		}

		private void _well_ColorSelected(object sender, EventArgs e)
		{
			RemoveWell();
			UpdateImage();
			base.OnClick(e);
		}

		/// <summary>
		/// Shared by all instances, so opening one well first closes any other well that is open.
		/// </summary>
		private static ColorPickerToolbarButton ActiveColorPicker;

		private void AddWell()
		{
			if (ActiveColorPicker != null)
				ActiveColorPicker.RemoveWell();

			ActiveColorPicker = this;

			if (ContainingControl != null)
			{
				// The well's top-left corner is placed on the button's bottom pixel row, converted
				// from screen coordinates to the container's client coordinates. Child index 0
				// puts the well above the container's other children.
				Point p = PointToScreen(new Point(0, Height-1));
				Point l = ContainingControl.PointToClient(p);
				_well.Location = l;
				ContainingControl.Controls.Add(_well);
				ContainingControl.Controls.SetChildIndex(_well, 0);
				_well.Visible = true;
				Pushed = true;
			}

		}

		private void RemoveWell()
		{
			if (_well.Parent != null)
			{
				_well.Parent.Controls.Remove(_well);
				Pushed = false; 
			}
		}

		/// <summary>
		/// Does not call the base method, so a click only opens or closes the well; Click is raised
		/// later from _well_ColorSelected.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if (_well.Parent != null)
				RemoveWell();
			else
				AddWell();
		}

		/// <summary>
		/// Draws a 16x17 bitmap in which the 16x13 icon fills the top and rows 13 to 16 carry the
		/// selected color. Assigning EffectiveImage disposes the previous bitmap.
		/// </summary>
		private void UpdateImage()
		{
			//create bitmap
			Image i = new Bitmap(16, 17);
			Graphics g = Graphics.FromImage(i);

			//draw button image
			if (ColorImage != null)
				g.DrawImage(ColorImage, 0, 0);
			
			//draw selected color
			Brush brush = new SolidBrush(SelectedColor);
			g.FillRectangle(brush, 0, 13, 16, 4);

			g.Dispose();
			EffectiveImage = i;
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);
			_containingControl = null;
			UpdateImage();
		}
	}
}
