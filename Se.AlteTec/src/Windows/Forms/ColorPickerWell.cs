/*
 * Shows a palette of color buttons in a grid on an inner panel, optionally topped by an automatic
 * button that stands for Color.Empty, and reports a pick through ColorSelected. Setting the
 * palette or the column count rebuilds every child control through DoLayout, and the first paint
 * does so once as well. Selection flows two ways: a click sets SelectedColor and raises the event,
 * while setting SelectedColor from code only moves the pushed state through UpdateSelectedColor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Se.AlteTec.Resources;


namespace Se.AlteTec.Windows.Forms
{
	public class ColorPickerWell : Panel
	{
		protected internal static readonly Color ColorPickBorderColor = Color.FromArgb(128, 128, 128);
		protected internal static readonly Pen ColorPickBorderPen = new Pen(ColorPickBorderColor, 1);
		private const int MarginWidth = 3;
		private const int BorderWidth = 1;
		private const int LabelHeight = 23;
		
		private int _noOfCols = 8;
		private Color _selectedColor = Color.Empty;
		private Color[] _availableColors;
		private bool _showAutoAutomaticSelector = true;
		private HooverButton _selectedButton;
		/// <summary>
		/// Starts true so the first OnPaint builds the grid; DoLayout clears it at its end, so
		/// later paints skip the rebuild.
		/// </summary>
		private bool _needsRelayout = true;

		private Panel pa_well;
		private HooverButton hb_automaticColor;

		public string AutomaticButtonText
		{
			get { return hb_automaticColor.Text; }
			set { hb_automaticColor.Text = value; }
		}

		[DefaultValue(null)]
		public Color[] AvailableColors
		{
			get
			{
				// At run time a null palette falls back to DefaultColors; in the designer null is
				// returned as is, and DoLayout then lays out no buckets.
				if (!DesignMode && _availableColors == null)
				{
					return DefaultColors;
				}
				return _availableColors;
			}
			set
			{
				_availableColors = value;
				DoLayout();
			}
		}

		[DefaultValue(8)]
		public int NoOfCols
		{
			get { return _noOfCols; }
			set 
			{ 
				_noOfCols = value;
				DoLayout(); 
			}
		}

		[DefaultValue(typeof(System.Drawing.Color), "Empty")]
		public Color SelectedColor
		{
			get
			{
				return _selectedColor;
			}
			set
			{
				if (value != _selectedColor)
				{
					_selectedColor = value;
					UpdateSelectedColor();
				}
			}
		}

		[DefaultValue(true)]
		public bool ShowAutomaticSelector
		{
			get { return _showAutoAutomaticSelector; }
			// Unlike the palette and column setters this does not rebuild, so the change only
			// shows at the next DoLayout.
			set { _showAutoAutomaticSelector = value;}
		}

		[DefaultValue(false)]
		public new bool Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		/// <summary>
		/// Forty colors, which with the default eight columns fill exactly five rows.
		/// </summary>
		public static readonly Color[] DefaultColors = new Color[] {
			Color.FromArgb(0x00, 0x00, 0x00), 
			Color.FromArgb(0x99, 0x33, 0x00), 
			Color.FromArgb(0x33, 0x33, 0x00), 
			Color.FromArgb(0x00, 0x33, 0x00), 
			Color.FromArgb(0x00, 0x33, 0x66), 
			Color.FromArgb(0x00, 0x00, 0x80), 
			Color.FromArgb(0x33, 0x33, 0x99), 
			Color.FromArgb(0x33, 0x33, 0x33), 
			Color.FromArgb(0x80, 0x00, 0x00), 
			Color.FromArgb(0xFF, 0x66, 0x00),
			Color.FromArgb(0x80, 0x80, 0x00),
			Color.FromArgb(0x00, 0x80, 0x00),
			Color.FromArgb(0x00, 0x80, 0x80),
			Color.FromArgb(0x00, 0x00, 0xFF),
			Color.FromArgb(0x66, 0x66, 0x99),
			Color.FromArgb(0x80, 0x80, 0x80), 
			Color.FromArgb(0xFF, 0x00, 0x00),
			Color.FromArgb(0xFF, 0x99, 0x00),
			Color.FromArgb(0x99, 0xCC, 0x00),
			Color.FromArgb(0x33, 0x99, 0x66),
			Color.FromArgb(0x33, 0xCC, 0xCC),
			Color.FromArgb(0x33, 0x66, 0xFF),
			Color.FromArgb(0x80, 0x00, 0x80),
			Color.FromArgb(0x96, 0x96, 0x96), 
			Color.FromArgb(0xCD, 0x00, 0xCD), 
			Color.FromArgb(0xFF, 0xCC, 0x00),
			Color.FromArgb(0xFF, 0xFF, 0x00),
			Color.FromArgb(0x00, 0xFF, 0x00),
			Color.FromArgb(0x00, 0xFF, 0xFF),
			Color.FromArgb(0x00, 0xCC, 0xFF),
			Color.FromArgb(0x99, 0x33, 0x66),
			Color.FromArgb(0xC0, 0xC0, 0xC0),
			Color.FromArgb(0xFF, 0x99, 0xCC),
			Color.FromArgb(0xFF, 0xCC, 0x99),
			Color.FromArgb(0xFF, 0xFF, 0x99),
			Color.FromArgb(0xCC, 0xFF, 0xCC),
			Color.FromArgb(0xCC, 0xFF, 0xFF),
			Color.FromArgb(0x99, 0xCC, 0xFF),
			Color.FromArgb(0xCC, 0x99, 0xFF),
			Color.FromArgb(0xFF, 0xFF, 0xFF),
		};

		public ColorPickerWell()
		{
			// Goes through the hiding Visible property, so the well starts hidden to match its
			// DefaultValue of false.
			Visible = false;
			InitializeComponent();
			hb_automaticColor.Visible = ShowAutomaticSelector;
			_needsRelayout = true;
			FallbackResourceManager rm = new FallbackResourceManager(this.GetType());
			hb_automaticColor.Text = rm.GetString("automaticColorLabel", "automatic");
		}

		protected override void OnPaint (PaintEventArgs e)
		{
			if (_needsRelayout)
			{
				DoLayout();
			}
			// DrawRectangle covers one pixel more than the given width and height, so Width - 1
			// and Height - 1 keep the border inside the panel.
			e.Graphics.DrawRectangle(HooverButton.HighLightBorderPen, 0, 0, Width - 1, Height - 1);
			base.OnPaint (e);
		}

		private void DoLayout()
		{
			SuspendLayout();
			// Removes both children; the automatic button is added back only when
			// ShowAutomaticSelector is true.
			Controls.Clear();

			// (Re)Initialize controls and add them to this form
			int cols = Math.Min(this.NoOfCols, (AvailableColors == null) ? 0 : AvailableColors.Length);
			// If the showAutomaticSelector is true allwyes include at least all NoOfCols
			if (ShowAutomaticSelector) cols = Math.Max(cols, NoOfCols);
			// With the 40 default colors and NoOfCols 8: cols = 8 and rows = ceil(40 / 8.0) = 5,
			// so the well is 144 by 90 pixels. With 5 colors, no automatic button and 8 columns,
			// cols = 5 and rows = 1.
			int rows = (AvailableColors == null) ? 0 : (int)Math.Ceiling(AvailableColors.Length / (1.0 * cols));
			Size wellSize = new Size(cols * 18, rows * 18);
			pa_well.Size = wellSize;
			pa_well.Controls.Clear();

			int padding = 4; // The space to the other component and the borders of this panel

			// Place horizontal next toonethother with no padding
			int wellX = 0;
			int wellY = 0;
			// Add the palette colors 
			for (int i = 0; AvailableColors != null && i < AvailableColors.Length; i++)
			{
				ColorPickerWellBucket bucket = new ColorPickerWellBucket();
				bucket.Color = AvailableColors[i];
				bucket.Location = new Point(wellX, wellY);
				bucket.Click += new EventHandler(button_Click);
				pa_well.Controls.Add(bucket);
				wellX += 18;
				// Wraps on NoOfCols rather than cols; the two differ only when there are fewer
				// colors than columns, and then no wrap is reached.
				if ((i + 1) % NoOfCols == 0)
				{
					wellX = 0;
					wellY += 18;
				}
			}
			// In the default case this gives 152 by 98, and the 23-pixel automatic button raises
			// the height to 121.
			int width = pa_well.Width + padding * 2;
			int height = pa_well.Height + padding * 2;
			// Make sure that the automatic button is as wide as the color wall
			if (ShowAutomaticSelector)
			{
				// Place these 2 components vertically next to each other with an offset 
				hb_automaticColor.Size = new Size(pa_well.Width, LabelHeight);
				hb_automaticColor.Location = new Point(padding, padding);
				// Removing before adding keeps exactly one handler on the reused automatic button
				// across repeated layouts; the buckets are new each time, so each gets its handler
				// once.
				hb_automaticColor.Click -= new EventHandler(button_Click);
				hb_automaticColor.Click += new EventHandler(button_Click);
				pa_well.Location = new System.Drawing.Point(padding, padding + hb_automaticColor.Height);
				Controls.Add(hb_automaticColor);
				height += hb_automaticColor.Height;
			}
			else
			{
				// Place these 2 components vertically next to each other with an offset 
				pa_well.Location = new Point(padding, padding);
				Size = pa_well.Size;
			}
			Controls.Add(pa_well);

			// Finally the size is set
			this.Size = new Size(width, height);

            // The pushed button may be a discarded bucket, so the reference is dropped and
            // UpdateSelectedColor finds the new bucket matching the current SelectedColor.
            if (_selectedButton != null)
            {
                _selectedButton.Pushed = false;
                _selectedButton = null;
            }
            UpdateSelectedColor();

			ResumeLayout();

			_needsRelayout = false;
		}

		/// <summary>
		/// Designer setup; the locations and sizes set here are replaced by DoLayout.
		/// </summary>
		private void InitializeComponent()
		{
			this.hb_automaticColor = new HooverButton();
			this.pa_well = new System.Windows.Forms.Panel();
			// 
			// hb_automaticColor
			// 
			this.hb_automaticColor.Location = new System.Drawing.Point(17, 17);
			this.hb_automaticColor.Name = "hb_automaticColor";
			this.hb_automaticColor.TabIndex = 0;
			this.hb_automaticColor.Text = "Automatic";
			// 
			// pa_well
			// 
			this.pa_well.Location = new System.Drawing.Point(163, 17);
			this.pa_well.Name = "pa_well";
			this.pa_well.TabIndex = 0;
			// 
			// ColorPickerWell
			// 
			this.Size = new System.Drawing.Size(292, 273);
		}

		/// <summary>
		/// Returns early when the pushed button already matches SelectedColor; otherwise it
		/// unpushes it, maps Color.Empty to the automatic button or searches the buckets for an
		/// equal color, and leaves nothing pushed when no bucket matches.
		/// </summary>
		private void UpdateSelectedColor()
		{
			// Remove the pushed state from the old button
			if (_selectedButton != null)
			{
				// we need to update at least the button in the pushed state
				if ((_selectedButton is ColorPickerWellBucket) && (((ColorPickerWellBucket)_selectedButton).Color == SelectedColor))
				{
					// Update the button only if it changes
					return;
				}
				else if (!(_selectedButton is ColorPickerWellBucket) && (SelectedColor == Color.Empty))
				{
					// Update the button only if it changes
					return;
				}
				else
				{
					_selectedButton.Pushed = false;
					_selectedButton = null;
				}
			}
			if (SelectedColor == Color.Empty)
			{
				_selectedButton = hb_automaticColor;
			}
			else 
			{
				// Set the pushed state on the new button
				foreach (ColorPickerWellBucket bucket in pa_well.Controls)
				{
					// Color equality also compares whether a color is named or known, so a named
					// color does not match a bucket built from the same ARGB values; with
					// duplicate palette entries the last match wins.
					if (SelectedColor == bucket.Color)
					{
						_selectedButton = bucket;
					}
				}
			}

			if (_selectedButton != null)
			{
				_selectedButton.Pushed = true;
			}

		}

		public event EventHandler ColorSelected;

        public void OnColorSelected(EventArgs e)
		{
            if (ColorSelected != null)
            {
                ColorSelected(this, e);
            }
		}

		/// <summary>
		/// The clicked button is pushed before SelectedColor is set, so the setter's
		/// UpdateSelectedColor finds it already matching and returns early; ColorSelected is raised
		/// on every click, even when the color is unchanged.
		/// </summary>
		private void button_Click(object sender, EventArgs e)
		{
			if (_selectedButton != null)
			{
				_selectedButton.Pushed = false;
			}

			_selectedButton = sender as HooverButton;
			if (_selectedButton != null)
			{
				_selectedButton.Pushed = true;

				// Set the selected color
				if (_selectedButton is ColorPickerWellBucket)
				{
					SelectedColor = ((ColorPickerWellBucket)_selectedButton).Color;
				}
				else
				{
					SelectedColor = Color.Empty;
				}
				OnColorSelected (e);
			}
		}
	}
}
