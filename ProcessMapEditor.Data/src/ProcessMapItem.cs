/*
 * Defines the base for items placed on a process map, each with an id, a template reference, a
 * position, a size, z-ordering, rotation and a background colour; subclasses supply Render. The
 * map constructor copies size and z-layer from a template and registers the item in the map, while
 * after XML deserialization only TemplateId is set and the Template getter fetches the template
 * from DataFactory on first use. Size, Resizable and OriginalSize read the template, so they throw
 * if it cannot be found. The static text helpers measure a caption and place it around or inside
 * the image box for DrawText.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Se.AlteTec.Drawing;
using Se.AlteTec.Drawing.Svg;
using ProcessMapEditor.Data.MapItems.Attributes;

namespace ProcessMapEditor.Data
{
    /// <summary>
    /// Represents item for a RiskAssessmentProcessMap. The XmlIncludes let a map hold each kind of
    /// item under its xsi:type.
    /// </summary>
    [XmlInclude(typeof(MapItems.SvgSymbolMapItem))]
    [XmlInclude(typeof(MapItems.SvgBackgroundSymbolMapItem))]
    [XmlInclude(typeof(MapItems.SwimlaneMapItem))]
    public abstract class ProcessMapItem : ProcessMapObject
    {
        #region Fields

        /// <summary>
        /// Both ids stay -1 until the map constructor or the XML serializer sets them.
        /// </summary>
        private int _id = -1;
        private int _templateId = -1;

        /// <summary>
        /// Size and location reach XML only through the Width/Height and X/Y attributes, since the
        /// Size and Location properties are XmlIgnore.
        /// </summary>
        private SizeF _size = SizeF.Empty;
        private PointF _location;
        private int _zLayer;
        private int _zLayerOrder;
        /// <summary>
        /// Cached template; null after deserialization until the Template getter loads it by
        /// TemplateId.
        /// </summary>
        private ProcessMapItemTemplate _template;
        private Color _defaultBackgroundColor = Color.Empty;
        private float _rotation;
        private SvgRenderHelper _renderHelper;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only used by serialization
        /// </summary>
        [Obsolete("This constructor is only used by serialization")]
        public ProcessMapItem()
        { }

        /// <summary>
        /// Creates an item of the template's size and z-layer and adds it to the map under the
        /// map's next free id.
        /// </summary>
        public ProcessMapItem(ProcessMap map, ProcessMapItemTemplate template)
            : base(map)
        {
            // Keeping both the object and its id lets the item serialize TemplateId and skip the
            // DataFactory lookup later.
            _template = template;
            _templateId = template.Id;
            // The id is assigned before Add, so the item enters the collection already numbered.
            _id = map.MapItems.NextAvailableId;
            _size = template.Size;
            _zLayer = template.ZLayer;
            map.MapItems.Add(this);
        }

        #endregion

        #region Public Methods

        [XmlAttribute("processMapItemId")]
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                    _id = value;
            }
        }



        [XmlAttribute("templateId")]
        public int TemplateId
        {
            get
            {
                return _templateId;
            }
            set
            {
                    _templateId = value;
            }
        }



        [XmlAttribute("x")]
        public float X
        {
            get
            {
                return _location.X;
            }
            set
            {
                    // Writes only the X component of the PointF field, leaving Y as it was.
                    _location.X = value;
            }
        }



        [XmlAttribute("y")]
        public float Y
        {
            get
            {
                return _location.Y;
            }
            set
            {
                    _location.Y = value;
            }
        }



        [XmlIgnore]
        public PointF Location
        {
            get
            {
                return _location;
            }
            set
            {
                    _location = value;
            }
        }

        [XmlAttribute("zLayer")]
        public int ZLayer
        {
            get
            {
                return _zLayer;
            }
            set
            {
                _zLayer = value;
            }
        }
        [XmlAttribute("zLayerOrder")]
        public int ZLayerOrder
        {
            get
            {
                return _zLayerOrder;
            }
            set
            {
                _zLayerOrder = value;
            }
        }

        /// <summary>
        /// Loads the template lazily by TemplateId and caches it; throws ApplicationException when
        /// DataFactory returns null, so any member that reads Template can throw for an item whose
        /// template is gone.
        /// </summary>
        public ProcessMapItemTemplate Template
        {
            get
            {
                if (_template == null)
                {
                    _template = DataFactory.Instance.GetTemplateById(TemplateId);
                    if (_template == null)
                    {
                        throw new ApplicationException("Template with id " + TemplateId + " is missing from server. Template is needed by the item.");
                    }
                }
                return _template;
            }
        }

        public Boolean Resizable
        {
            get
            {
                return Template.Resizable;
            }
        }

        /// <summary>
        /// The template's size, as opposed to Size, which may have been resized and clamped.
        /// </summary>
        public SizeF OriginalSize
        {
            get
            {
                return Template.Size;
            }
        }

        [XmlAttribute("width")]
        public float Width
        {
            get
            {
                return _size.Width;
            }
            set
            {
                    // Unlike the Size setter, this stores the width without template clamping, so
                    // values read from XML are kept as written.
                    _size.Width = value;
            }
        }



        [XmlAttribute("height")]
        public float Height
        {
            get
            {
                return _size.Height;
            }
            set
            {
                    _size.Height = value;
            }
        }

        [XmlIgnore]
        public SizeF Size
        {
            get
            {
                return _size;
            }
            set
            {
                // Clamps each dimension into the template's range, minimum first and maximum
                // second, so if a minimum exceeds its maximum the maximum wins. Example: with
                // minimum 20x20 and maximum 100x100, setting 10x150 stores 20x100.
                float width  = value.Width;
                float height = value.Height;

                if (width < Template.MinimumWidth)
                {
                    width = Template.MinimumWidth;
                }
                if (height < Template.MinimumHeight)
                {
                    height = Template.MinimumHeight;
                }

                if (width > Template.MaximumWidth)
                {
                    width = Template.MaximumWidth;
                }
                if (height > Template.MaximumHeight)
                {
                    height = Template.MaximumHeight;
                }

                _size = new SizeF(width, height);
            }
        }

        /// <summary>
        /// Background colour chosen for this item; Color.Empty means the symbol's own colours. SVG
        /// elements marked useDefaultBackground are filled with it.
        /// </summary>
        [XmlIgnore]
        [DefaultBackgroundColor]
        public Color DefaultBackgroundColor
        {
            get
            {
                return _defaultBackgroundColor;
            }
            set
            {
                // Only a real change updates the render helper and raises the event, so assigning
                // the same colour again is silent.
                if (_defaultBackgroundColor != value)
                {
                    _defaultBackgroundColor = value;
                    // Goes through RenderHelper, which creates the helper if none exists yet.
                    RenderHelper.DefaultBackgroundColor = value;
                    OnDefaultBackgroundColorChanged(EventArgs.Empty);
                }
            }
        }

        [XmlAttribute("defaultBackgroundColor")]
        [System.ComponentModel.Browsable(false)]
        public string DefaultBackgroundColorData
        {
            // XML form of the colour; setting it during deserialization runs the full
            // DefaultBackgroundColor setter, including the render helper update and the event.
            get { return ImageUtil.ColorToRgbString(DefaultBackgroundColor); }
            set { DefaultBackgroundColor = ImageUtil.ParseColor(value); }
        }

        /// <summary>
        /// Rotation of the item in degrees.
        /// </summary>
        [XmlAttribute("rotation")]
        [System.ComponentModel.DefaultValue(0f)]
        public float Rotation
        {
            // DefaultValue(0f) lets XmlSerializer omit the rotation attribute when it is zero.
            get { return _rotation; }
            set { _rotation = value; }
        }

        /// <summary>
        /// Scale and default colours this item is drawn with; handed to the template's SVG images
        /// before each draw.
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public SvgRenderHelper RenderHelper
        {
            get
            {
                // Created on first access and reused for every later draw and colour change.
                if (_renderHelper == null)
                {
                    _renderHelper = new SvgRenderHelper();
                }
                return _renderHelper;
            }
        }

        #endregion

        #region Abstract Methods

        /// <summary>
        ///     Renders the item on the supplied graphics at the given offset.
        /// </summary>
        /// <param name="g">The graphics to draw on.</param>
        /// <param name="offset">The location to draw the item at.</param>
        public abstract void Render(Graphics g, PointF offset);

        #endregion

        #region Public Events

        public event EventHandler DefaultBackgroundColorChanged;

        public event EventHandler DefaultTextColorChanged;

        #endregion

        #region Protected Methods

        protected virtual void OnDefaultBackgroundColorChanged(EventArgs e)
        {
            if (DefaultBackgroundColorChanged != null)
            {
                DefaultBackgroundColorChanged(this, e);
            }
        }

        protected virtual void OnDefaultTextColorChanged(EventArgs e)
        {
            if (DefaultTextColorChanged != null)
            {
                DefaultTextColorChanged(this, e);
            }
        }

        /// <summary>
        /// Draws text in its place beside or inside the image (see GetTextRectangle). A text
        /// marked UseDefaultTextColor takes the image's default text colour when one is set.
        /// </summary>
        protected void DrawText(Graphics g, string text, ProcessMapTextInfo textInfo, SizeF imageSize, PointF offset, ProcessMapSvgInfo svgInfo)
        {
            // Nothing is drawn for null or empty text or a missing textInfo; svgInfo may be null,
            // in which case the font colour is used.
            if (text == null || text.Length == 0 || textInfo == null)
            {
                return;
            }
            RectangleF textRectangle = GetTextRectangle(g, text, textInfo, imageSize, offset);
            Color color = textInfo.FontColor;
            // The default text colour overrides the font colour only when the text opts in and the
            // helper holds a non-empty colour.
            if (textInfo.UseDefaultTextColor && svgInfo != null && svgInfo.SvgRenderHelper.DefaultTextColor != Color.Empty)
            {
                color = svgInfo.SvgRenderHelper.DefaultTextColor;
            }
            // The brush is disposed after each call.
            using (Brush brush = new SolidBrush(color))
            {
                g.DrawString(text, textInfo.Font, brush, textRectangle, textInfo.StringFormat);
            }
        }

        #endregion

        #region Event Handlers

        public void Render(Graphics g)
        {
            // Uses the item's own location as the draw offset.
            Render(g, Location);
        }

        #endregion

        #region Static Methods

        public static RectangleF GetTextRectangle(Graphics g, String text, ProcessMapTextInfo textInfo, SizeF imageSize, PointF offset)
        {
            // Any MaxWidth below 1, such as 0, falls back to the image width as the wrap width.
            float MaximumWidth = textInfo.MaxWidth;
            if(MaximumWidth < 1)
            {
                MaximumWidth = imageSize.Width;
            }

            SizeF gTextSize = GetTextSize(g, text, textInfo, MaximumWidth);
            // Adds 3 units of padding on each side. Example: a measured 40x12 becomes 46x18, which
            // GetTextLocation then positions.
            SizeF lTextSize = new SizeF(gTextSize.Width + 6, gTextSize.Height + 6);

            Point lTextLocation = GetTextLocation(offset, imageSize, lTextSize, textInfo.Location);

            return new RectangleF(lTextLocation, lTextSize);
        }

        /// <summary>
        ///     Returns the width an height text will occupy when rendered on the image.
        /// </summary>
        public static SizeF GetTextSize(Graphics g, String text, ProcessMapTextInfo textInfo, float maxWidth)
        {
            // Appending "M" makes the returned size include the width of one more character than
            // the text; maxWidth is truncated to an int for the layout width.
            return g.MeasureString(text + "M", textInfo.Font, (int)maxWidth, textInfo.StringFormat);
        }

        /// <summary>
        ///     Returns the point indicating the upper-left corner of the text.
        /// </summary>
        public static Point GetTextLocation(PointF imageLocation, SizeF imageSize, SizeF textSize, ProcessMapTextInfoLocation textLocation)
        {
            Int32 textX, textY;

            // Top, Middle and Bottom set this flag, meaning the text lies within the image's
            // vertical span; Left and Right then align the text inside the image instead of
            // outside it.
            Boolean isVertical = false;

            // Above, Top, Middle, Bottom and Below are tried in that order, so the first matching flag
            // wins; no vertical flag centres the text vertically.
            if ((textLocation & ProcessMapTextInfoLocation.Above) > 0)
            {
                // Above places the text fully above the image, Below fully below it.
                textY = (int)(imageLocation.Y - textSize.Height);
            }
            else if ((textLocation & ProcessMapTextInfoLocation.Top) > 0)
            {
                textY = (int)imageLocation.Y;
                isVertical = true;
            }
            else if ((textLocation & ProcessMapTextInfoLocation.Middle) > 0)
            {
                textY = (int)((imageSize.Height - textSize.Height) / 2 + imageLocation.Y);
                isVertical = true;
            }
            else if ((textLocation & ProcessMapTextInfoLocation.Bottom) > 0)
            {
                textY = (int)(imageSize.Height - textSize.Height + imageLocation.Y);
                isVertical = true;
            }
            else if ((textLocation & ProcessMapTextInfoLocation.Below) > 0)
            {
                textY = (int)(imageSize.Height + imageLocation.Y);
            }
            else
            {
                // With no vertical flag the text is centred vertically like Middle, but isVertical
                // stays false, so Left and Right still put the text outside the image.
                textY = (int)((imageSize.Height - textSize.Height) / 2 + imageLocation.Y);
            }

            //If the text size doesn't take all the space after text location has been ajusted,
            //the text will be arranged towards to the corresponding corner.
            if ((textLocation & ProcessMapTextInfoLocation.Left) > 0 && !isVertical)
            {
                // The text ends at the image's left edge. Example: an image at x 100 with text 30
                // wide gives textX 70.
                textX = (int)(imageLocation.X - textSize.Width);
            }
            else if ((textLocation & ProcessMapTextInfoLocation.Right) > 0 && !isVertical)
            {
                // The text starts at the image's right edge.
                textX = (int)(imageLocation.X + imageSize.Width);
            }
            else if ((textLocation & ProcessMapTextInfoLocation.Left) > 0 && isVertical != false)
            {
                textX = (int)imageLocation.X;
            }
            else if ((textLocation & ProcessMapTextInfoLocation.Right) > 0 && isVertical != false)
            {
                // Right-aligned inside the image. Example: an image at (100,50) sized 80x40 with
                // text 30x18 and Bottom|Right gives textY 50+40-18=72 and textX 100+80-30=150.
                textX = (int)(imageLocation.X + imageSize.Width - textSize.Width);
            }
            else
            {
                // With no horizontal flag the text is centred on the image; the int casts truncate
                // any fraction.
                textX = (int)((imageSize.Width - textSize.Width) / 2 + imageLocation.X);
            }

            return new Point(textX, textY);
        }

        #endregion
    }
}
