/*
 * A fixed-size toolbar button that draws itself as a push, toggle or drop-down button or as a
 * separator, and reports clicks to its parent ToolBar. Style alone decides the size. The drawn
 * image comes from an explicitly set effective image, else from Image, else from the parent's
 * ImageList at ImageIndex. The tooltip is set again on paint if the button had no toolbar parent
 * when ToolTipText was assigned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;

namespace Se.AlteTec.Windows.Forms
{
	[DesignTimeVisible(false)]
	public class ToolBarButton : HooverButton
	{
		/// <summary>
		/// Pixel sizes used by RecalculateSize: a drop-down button is 22 + 11 = 33 wide, and a
		/// separator is 7.
		/// </summary>
		public const int DefaultButtonHeight = 22;
		public const int DefaultButtonWidth  = 22;
		public const int DefaultSeparatorWidth = 7;
		public const int DefaultDropDownButtonWidth = 11;

		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		private ToolBarButtonStyle _style = ToolBarButtonStyle.PushButton;
		private string _toolTipText;
		private bool _toolTipNeedsUpdate;

		private Image _image;
		private Image _effectiveImage;
		private int _imageIndex = -1;
		private Image _dropDownImage;


		[DefaultValue(typeof(ToolBarButtonStyle), "PushButton")]
		public ToolBarButtonStyle Style
		{
			get { return _style; }
			set
			{
				if (_style != value)
				{
					_style = value;
					RecalculateSize();
					Invalidate();
				}
			}
		}
		

		[DefaultValue((string)null)]
		public string ToolTipText
		{
			get{ return _toolTipText; }
			set
			{
				_toolTipText = value;
				_toolTipNeedsUpdate = true;
				UpdateToolTipText();
			}
		}
		
		[DefaultValue(-1)]
		[TypeConverter(typeof(ImageIndexConverter))]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))] 
		[Localizable(true)]
		public int ImageIndex
		{
			get{ return _imageIndex; }
			set
			{
				_imageIndex = value;
				// Clearing Image, which disposes it, and EffectiveImage lets the getter fall
				// through to the toolbar's image list.
				Image = null;
				EffectiveImage = null;
				Invalidate();
			}
		}
		
		[DefaultValue((string)null)]
		public Image Image
		{
			get{ return _image; }
			set
			{
				if (_image != value)
				{
					// The button owns any assigned image: the replaced one is disposed, so callers
					// must not keep using it.
					if (_image != null)
						_image.Dispose();
					_image = value;
					EffectiveImage = null;
					Invalidate();
				}
			}
		}

		protected Image EffectiveImage
		{
			get
			{
				// A stored effective image, such as one set by a subclass, takes priority. Images
				// from the toolbar's list are looked up on each read and are not stored, and null
				// is returned when nothing applies.
				if (_effectiveImage == null)
				{
					if (_image != null)
						return _image;
					else
					{
						ImageList list = null;
						if (ToolBar != null)
							list = ToolBar.ImageList;
						if (list != null && ImageIndex >= 0 && ImageIndex < list.Images.Count)
							return list.Images[ImageIndex];
					}
				}
				return _effectiveImage;
			}
			set
			{
				if (_effectiveImage != value)
				{
					if (_effectiveImage != null)
						_effectiveImage.Dispose();
					_effectiveImage = value;
					Invalidate();
				}
			}
		}

		protected ToolBar ToolBar
		{
			get { return Parent as ToolBar; }
		}

		private Image DropDownImage
		{
			get
			{
				// Cached from index 0 of the button's own image list, which stays empty if the
				// resource is missing.
				if (_dropDownImage == null && imageList1.Images.Count > 0)
					_dropDownImage = imageList1.Images[0];
				return _dropDownImage;
			}
		}

		#region Size and location

		public new Size Size
		{
			get { return base.Size; }
			// Size follows Style only, and RecalculateSize writes base.Size directly.
			set { /* do not allow to resize */ }
		}

		[ReadOnly(true)]
		[Browsable(false)]
		public new Point Location
		{
			get { return base.Location; }
			set { base.Location = value; }
		}
		

		private void RecalculateSize()
		{
			switch (Style)
			{
				case ToolBarButtonStyle.Separator:
					base.Size = new Size(DefaultSeparatorWidth, DefaultButtonHeight);
					break;
				case ToolBarButtonStyle.DropDownButton:
					base.Size = new Size(DefaultButtonWidth + DefaultDropDownButtonWidth, DefaultButtonHeight);
					break;
				default:
					base.Size = new Size(DefaultButtonWidth, DefaultButtonHeight);
					break;
			}
		}
		#endregion

		public ToolBarButton()
		{
			InitializeComponent();
			RecalculateSize();
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			// Retried here because ToolTipText may be set before the button has a ToolBar parent.
			if (_toolTipNeedsUpdate)
				UpdateToolTipText();

			switch (Style)
			{
				case ToolBarButtonStyle.Separator:
					DrawSeparator(e);
					break;

				case ToolBarButtonStyle.PushButton:
				case ToolBarButtonStyle.ToggleButton:
					DrawButton(e);
					break;

				case ToolBarButtonStyle.DropDownButton:
					DrawButton(e);
					DrawDropDownButton(e);
					break;

				default:
					base.OnPaint(e);
					break;
			}
		}

		private void DrawSeparator(PaintEventArgs e)
		{
			e.Graphics.DrawLine(SystemPens.ControlDark, 3, 0, 3, 21);
		}

		private void DrawButton(PaintEventArgs e)
		{
			base.OnPaint(e);

			int width  = Width;
			int height = Height;
			if (Style == ToolBarButtonStyle.DropDownButton)
				width -= DefaultDropDownButtonWidth;

			Image image = EffectiveImage;
			if (image != null)
			{
				// The image is centered in the area left of the drop-down part: a 16x16 image on a
				// 22x22 face starts at (3, 3). It moves to (2, 2) when exactly one of hover and
				// press holds.
				int x = (width - image.Width)/2;
				int y = (height - image.Height)/2;
				if ((IsHoovering && !IsMouseDown) || (!IsHoovering && IsMouseDown))
				{
					x--;
					y--;
				}
				e.Graphics.DrawImage(image, x, y);
			}
		}

		private void DrawDropDownButton(PaintEventArgs e)
		{
			// The arrow area is the rightmost 11 pixels, and a divider is drawn at its left edge
			// while the mouse hovers.
			int x = Width - DefaultDropDownButtonWidth;
			int y = 0;
			if (IsHoovering)
				e.Graphics.DrawLine(HighLightBorderPen, x, y, x, Height-1);
			if (DropDownImage != null)
			{
				x += (DefaultDropDownButtonWidth -  DropDownImage.Width)/2;
				y = (Height - DropDownImage.Height)/2;
				e.Graphics.DrawImage(DropDownImage, x, y);
			}
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ToolBarButton));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.imageList1.ImageSize = new System.Drawing.Size(5, 3);
			try
			{
				this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			}
			catch (System.Resources.MissingManifestResourceException)
			{
				// The image resources are not shipped: the list stays empty and no image is drawn.
			}
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.Click += new System.EventHandler(this.ToolBarButton_Click);

		}

		protected override void Dispose(bool disposing)
		{
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}
			if (_dropDownImage != null)
			{
				_dropDownImage.Dispose();
				_dropDownImage = null;
			}
			base.Dispose (disposing);
		}

		private void UpdateToolTipText()
		{
			// Without a parent toolbar the flag stays set, and OnPaint tries again.
			if (ToolBar != null && ToolBar.ToolTip != null)
			{
				ToolBar.ToolTip.SetToolTip(this, ToolTipText);
				_toolTipNeedsUpdate = false;
			}
		}

		private void ToolBarButton_Click(object sender, System.EventArgs e)
		{
			// Toggle buttons flip Pushed before the toolbar is told, so ButtonClick handlers see
			// the new state.
			if (Style == ToolBarButtonStyle.ToggleButton)
				Pushed = !Pushed;
			if (ToolBar != null)
				ToolBar.OnButtonClick(new ToolBarButtonClickEventArgs(this));
		}
	}
}
