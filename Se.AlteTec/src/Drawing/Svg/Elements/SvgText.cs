/*
 * Lays out and draws one SVG text element: position, box size, font and format come from XML
 * attributes and the element's Styles, and Render draws Text with the fill brush inside the
 * rectangle from GetTextRectangle. That rectangle is built in three cached layers: Origin from X,
 * Y and the font size, then TextRectangle from Origin plus Width and Height, then the final
 * drawing rectangle from the measured text size and the Location flags. Each layer is kept in a
 * field whose Empty value means "not yet computed", and property setters reset the layers that
 * depend on them so the next read recomputes.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections;

namespace Se.AlteTec.Drawing.Svg.Elements
{
	/// <summary>
	/// Handles the SVG text element
	/// 
	/// http://www.w3.org/TR/SVG/text.html
	/// </summary>
	public class SvgText : SvgElement
	{
		/// <summary>
		/// Shared by every instance and created lazily by DefaultStringFormat, so a change to it
		/// affects all texts that have no parsed format of their own.
		/// </summary>
		private static StringFormat _defaultStringFormat;

		#region Constructors
	
		public SvgText() : base()
		{
		}

		#endregion Constructors

		#region Fields

		private float _x;
		private float _y;
		private float _width;
		private float _height;
		private Font _textFont;
		private WritingModes _writingMode;
		/// <summary>
		/// -1 marks the value as not yet read from Styles; the getter replaces it on first read.
		/// </summary>
		private int _glyphOrientationVertical = -1;
		private float _textLength;
		private LengthAdjustModes _lengthAdjust;
		private string _text;
		private string _stringFormatData;
		private StringFormat _stringFormat;
		/// <summary>
		/// Cached layout layers, where Empty means not computed. Origin feeds TextRectangle, which
		/// feeds the drawing rectangle, so clearing one layer without the ones after it would leave
		/// stale bounds.
		/// </summary>
		private PointF _origin = PointF.Empty;
		private RectangleF _textRectangle = RectangleF.Empty;
		private TextLocation _location = TextLocation.TopLeft;
		private RectangleF _drawingRectangle = RectangleF.Empty;

		#endregion Fields

		#region Properties

		[XmlIgnore()]
		public static StringFormat DefaultStringFormat
		{
			get
			{
				if(_defaultStringFormat == null)
				{
					_defaultStringFormat = new StringFormat();
					_defaultStringFormat.Alignment = StringAlignment.Center;
					_defaultStringFormat.LineAlignment = StringAlignment.Center;
				}
				return _defaultStringFormat;
			}
		}

		[XmlAttribute(AttributeName="x")]
		public float X
		{
			get { return _x; }
			set 
			{ 
				_x = value;
				// Every cached layer starts from X, so all three are reset.
				_origin = PointF.Empty;
				_textRectangle = RectangleF.Empty;
				_drawingRectangle = RectangleF.Empty;
			}
		}

		[XmlAttribute(AttributeName="y")]
		public float Y
		{
			get { return _y; }
			set 
			{ 
				_y = value;
				_origin = PointF.Empty;
				_textRectangle = RectangleF.Empty;
				_drawingRectangle = RectangleF.Empty;
			}
		}

		[XmlAttribute(AttributeName="width", Namespace=SvgDocument.mkNs)]
		public float Width
		{
			get { return _width; }
			set 
			{ 
				// Width does not enter Origin, so only the two rectangles that use it are reset.
				_width = value;
				_textRectangle = RectangleF.Empty;
				_drawingRectangle = RectangleF.Empty;
			}
		}

		[XmlAttribute(AttributeName="height", Namespace=SvgDocument.mkNs)]
		public float Height
		{
			get { return _height; }
			set 
			{ 
				_height = value;
				_textRectangle = RectangleF.Empty;
				_drawingRectangle = RectangleF.Empty;
			}
		}

		/// <summary>
		/// Font used when drawing the text
		/// Parsed form the style attribute.
		/// </summary>
		[XmlIgnore()]
		public Font TextFont
		{
			get 
			{
				if(this._textFont == null)
				{
					// Parsed once from Styles; a later change made to Styles directly is not seen
					// while this field stays set.
					this._textFont = FontUtil.ParseFont(this.Styles);
				}
				return this._textFont; 
			}
			set 
			{
				_textFont = value;
				// The font is also written into Styles. The caches are reset because Origin
				// subtracts the font size from Y.
				FontUtil.SaveFontToStyles(this.Styles, _textFont);
				_origin = PointF.Empty;
				_textRectangle = RectangleF.Empty;
				_drawingRectangle = RectangleF.Empty;
			}
		}

		/// <summary>
		/// Return the rotation direction of the letters.
		/// Normal or top to bottom
		/// </summary>
		public WritingModes WritingMode
		{
			get 
			{
				// Zero counts as not yet read. Only the exact, case-sensitive style value "tb"
				// gives TopToBottom; anything else, including a missing entry, gives Normal.
				if(_writingMode == 0)
				{
					string writingMode = Styles["writing-mode", "normal"];
					if(writingMode == "tb")
					{
						_writingMode = WritingModes.TopToBottom;
					}
					else
					{
						_writingMode = WritingModes.Normal;
					}
				}
				return this._writingMode; 
			}
			set 
			{
				_writingMode = value;
				if(_writingMode == WritingModes.TopToBottom)
				{
					Styles["writing-mode"] = "tb";
				}
				else
				{
					Styles.Remove("writing-mode");
				}
				_drawingRectangle = RectangleF.Empty;
			}
		}

		/// <summary>
		/// Rotation in degrees of the text. 90 by default.
		/// </summary>
		[XmlIgnore()]
		public int GlyphOrientationVertical
		{
			get 
			{
				if(this._glyphOrientationVertical < 0)
				{
					// 90 is passed as the fallback value for the style entry.
					this._glyphOrientationVertical = StringUtil.ToInt32(this.Styles["glyph-orientation-vertical"], 90);
				}
				return this._glyphOrientationVertical; 
			}
			set 
			{
				_glyphOrientationVertical = value;
				// 90 is the default, so it is stored by removing the style entry rather than
				// writing it.
				if(_glyphOrientationVertical == 90)
				{
					Styles.Remove("glyph-orientation-vertical");
				}
				else
				{
					Styles["glyph-orientation-vertical"] = "" + _glyphOrientationVertical;
				}
				_drawingRectangle = RectangleF.Empty;
			}
		}

		[XmlAttribute(AttributeName="lengtAdjust")]
		public string LengthAdjustString
		{
			get 
			{
				if(this.LengthAdjust == LengthAdjustModes.Undefined)
                {
                    return null;
                }
                // Yields the lower-cased enum name, for example "spacing" or "spacingandglyphs".
                return this.LengthAdjust.ToString().ToLower();
			}
			set 
			{
				// Case-insensitive. Any value other than "spacingandglyphs" falls back to Spacing.
				switch(value.ToLower())
				{
					case "spacingandglyphs":
						_lengthAdjust = LengthAdjustModes.SpacingAndGlyphs;
						break;
					default:
						_lengthAdjust = LengthAdjustModes.Spacing;
						break;
				}
			}
		}

		[XmlAttribute(AttributeName="textLength")]
		public float TextLength
		{
			get { return _textLength; }
			set 
			{ 
				_textLength = value;
				_drawingRectangle = RectangleF.Empty;
			}
		}

		public LengthAdjustModes LengthAdjust
		{
			get 
			{
				// An unset mode is reported as Spacing.
				if(this._lengthAdjust == LengthAdjustModes.Undefined)
                {
                    return LengthAdjustModes.Spacing;
                }
                return this._lengthAdjust;
			}
			set { _lengthAdjust = value; }
		}

		/// <summary>
		/// Text to be drawn
		/// </summary>
		[XmlText()]
		public string Text
		{
			get { return _text; }
			set 
			{ 
				_text = value;
				_drawingRectangle = RectangleF.Empty;
			}
		}

		[XmlIgnore()]
		private PointF Origin
		{
			get
			{
				// Cached the first time it is read and cleared by the X, Y and TextFont setters.
				if(_origin.IsEmpty == true)
				{
					// All texts are above the baseline y-coordinate.
					_origin = new PointF(X, Y - TextFont.SizeInPoints);
				}
				// Example: X = 10, Y = 50 and a 12 point font give an origin of (10, 38). A result
				// of (0, 0) counts as empty and is recomputed on every read.
				return _origin;
			}
		}

		private RectangleF TextRectangle
		{
			get
			{
				// Cached like Origin and cleared by the X, Y, Width, Height and TextFont setters.
				if(_textRectangle.IsEmpty == true)
				{
					// When Width or Height is zero or negative, the rectangle counts as empty and
					// is rebuilt on each read.
					_textRectangle = new RectangleF(Origin, new SizeF(Width, Height));
				}
				
				return _textRectangle;
			}
		}

		/// <summary>
		/// Where in the box the text should be drawn. By default, TopLeft
		/// </summary>
		[XmlAttribute(AttributeName="location", Namespace=SvgDocument.mkNs)]
		[Category("Layout")]
		public TextLocation Location
		{
			get 
			{
				return this._location; 
			}
			set 
			{
				this._location = value; 
				_drawingRectangle = RectangleF.Empty;
			}
		}

		/// <summary>
		/// Format of the text. See FontUtil.ParseStringFormat.
		/// </summary>
		[Description("StringFormat is defined on the format below:\n alignment[, lineAlignment]\nalignment and lineAlignment can be one of the following.\nCenter, far or near")]
		[Category("Layout")]
		[XmlAttribute(AttributeName="stringFormat", Namespace=SvgDocument.mkNs)]
		public string StringFormatData
		{
			get
			{
				return this._stringFormatData;
			}
			set
			{
				this._stringFormatData = value;
			}
		}

		/// <summary>
		/// Tells how the text is formated. Parsed from the stringFormat attribute.
		/// </summary>
		[XmlIgnore()]
		[Browsable(false)]
		public StringFormat StringFormat
		{
			get 
			{
				if(this._stringFormat == null)
				{
					if(this.StringFormatData != null)
					{
						this._stringFormat = FontUtil.ParseStringFormat(StringFormatData);
					}
					// With no format data, or when parsing gives null, the shared centred default
					// is returned without being stored, so parsing is tried again on the next
					// read.
					if(this._stringFormat == null)
					{
						return DefaultStringFormat;
					}
				}
				return this._stringFormat; 
			}
		}

		#endregion Properties

		#region Methods

		public override GraphicsPath GetGraphicsPath(SvgRenderHelper helper)
		{
			// A null Graphics makes GetTextRectangle measure on a temporary bitmap. The path is
			// the padded text box, not glyph outlines.
			RectangleF textBounds = GetTextRectangle(null);
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(textBounds);
			return path;
		}

		public override void Render(Graphics g, SvgRenderHelper helper)
		{
			RectangleF textBounds = GetTextRectangle(g);
			// Draws in the cached drawing rectangle with the element's fill brush and either the
			// parsed StringFormat or the default one.
			g.DrawString(this.Text, this.TextFont, this.FillBrush, textBounds, this.StringFormat);
		}

		public override ArrayList Render(SvgRenderHelper helper)
		{
			// Returns an empty list; this element draws itself through the Graphics overload.
			return new ArrayList();
		}

		#endregion Methods

		#region Location methods

		public RectangleF GetTextRectangle(Graphics g)
		{
			// The result stays cached until a layout-affecting setter clears it, so a later call
			// with a different Graphics returns the same rectangle.
			if(this._drawingRectangle.IsEmpty == true)
			{
				Bitmap bitmap = null;
				if(g == null)
				{
					// Measuring needs a Graphics, so a small throwaway bitmap supplies one. Both
					// are disposed below.
					bitmap = new Bitmap(10, 10);
					g = Graphics.FromImage(bitmap);
				}
				SizeF textSize = GetTextSize(g);
				// Truncates the measured size and pads it by 6 in each direction. For example,
				// 42.7 x 15.2 becomes 48 x 21.
				Size bounds = new Size((int)textSize.Width + 6,(int)textSize.Height + 6);
				PointF location = GetTextLocation(bounds);
				_drawingRectangle = new RectangleF(location, bounds);
				if(bitmap != null)
				{
					g.Dispose();
					bitmap.Dispose();
				}
			}
			return this._drawingRectangle;
		}

		public SizeF GetTextSize(Graphics g)
		{
			// With no positive Width, the text is measured as one unbounded layout from Origin;
			// otherwise lines wrap at Width truncated to an integer.
			if(this.Width <= 0)
			{
				// An extra "M" is appended, so the size includes one more character. A null Text
				// is measured as "M" alone.
				return g.MeasureString(this.Text + "M", this.TextFont, this.Origin, this.StringFormat);
			}
			else
			{
				return g.MeasureString(this.Text + "M", this.TextFont, (int)Width, this.StringFormat);
			}
		}

		/// <summary>
		/// Get the location for some text.
		/// </summary>
		/// <param name="textSize">The size of the text</param>
		/// <returns>A point where the drawing will start.</returns>
		public PointF GetTextLocation(SizeF textSize)
		{
			float x, y;
			bool fitInBoxY = false;

			#region Vertical alignment
			// Vertical alignment
			if((this.Location & TextLocation.Top) > 0)
			{
				// Flags are tested in this order and the first match wins. Top places the text
				// wholly above the box and leaves fitInBoxY false, so Left or Right below also
				// place it outside the box.
				y = this.TextRectangle.Y - textSize.Height;
			}
			else if((this.Location & TextLocation.Middle) > 0)
			{
				// Middle aligns the text's top with the box's top edge, inside the box.
				fitInBoxY = true;
				y = this.TextRectangle.Y;
			}
			else if((this.Location & TextLocation.MiddleV) > 0)
			{
				fitInBoxY = true;
				y = (this.TextRectangle.Height - textSize.Height) / 2 + this.TextRectangle.Y; 
			}
			else if((this.Location & TextLocation.Bottom) > 0)
			{
				fitInBoxY = true;
				// Example: box Y = 38, Height = 40 and text height 20 give y = 40 - 20 + 38 = 58,
				// putting the text's bottom on the box's bottom.
				y = this.TextRectangle.Height - textSize.Height + this.TextRectangle.Y;
			}
			else if((this.Location & TextLocation.UnderBaseline) > 0)
			{
				// UnderBaseline puts the text just below the box and, like Top, leaves it free to
				// sit outside the box horizontally.
				y = this.TextRectangle.Height + this.TextRectangle.Y;
			}
			else
			{
				// With no vertical flag, the text is centred vertically but fitInBoxY stays false.
				y = (this.TextRectangle.Height - textSize.Height) / 2 + this.TextRectangle.Y;
			}
			#endregion Vertical alignment

			#region Horizontal adjust
			// Horizontal alignment
			// Fit in box flag
			if((this.Location & TextLocation.Left) > 0 && fitInBoxY == false)
			{
				// Outside alignment: the text ends at the box's left edge.
				x = this.TextRectangle.X - textSize.Width;
			}
			else if((this.Location & TextLocation.Right) > 0 && fitInBoxY == false)
			{
				x = this.TextRectangle.X + this.TextRectangle.Width;
			}
			else if((this.Location & TextLocation.Left) > 0 && fitInBoxY == true)
			{
				// Inside alignment, used once a vertical flag has set fitInBoxY.
				x = this.TextRectangle.X;
			}
			else if((this.Location & TextLocation.Right) > 0 && fitInBoxY == true)
			{
				// Example: box X = 10, Width = 100 and text width 30 give x = 80, flush with the
				// right edge.
				x = this.TextRectangle.X + this.TextRectangle.Width - textSize.Width;
			}
			else
			{
				// With neither Left nor Right set, the text is centred horizontally.
				x = (this.TextRectangle.Width - textSize.Width) / 2 + this.TextRectangle.X;
			}
			#endregion Horizontal adjust
			return new PointF(x, y);
		}

		#endregion Location methods
	}
}
