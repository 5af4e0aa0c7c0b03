using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using Se.AlteTec.Drawing;

namespace ProcessMapEditor.Data
{
    /// <summary>
    /// Describes the text appearance and position for a <see cref="ProcessMapDesignElement"/>
    /// </summary>
    public class ProcessMapTextInfo : ICloneable
    {
        [XmlIgnore]
        public static Font DefaultFont = new Font("Tahoma", 8f);

        private Font _font;
        private Color _fontColor = Color.Black;
        private ProcessMapTextInfoLocation _location = ProcessMapTextInfoLocation.TopLeft;
        private StringFormat _stringFormat;
        /// <summary>
        /// Built lazily and shared; callers must not change it, since every instance without its
        /// own format returns this object.
        /// </summary>
        private static StringFormat _defaultStringFormat = null;
        private int _maxWidth;
        [XmlAttribute("font")]
        [Browsable(false)]
        public string FontData;

        [XmlIgnore]
        public static StringFormat DefaultStringFormat
        {
            get
            {
                if (_defaultStringFormat == null)
                {
                    _defaultStringFormat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                }
                return _defaultStringFormat;
            }
        }
        private string _stringFormatData;

        /// <summary>
        /// The <see cref="System.Drawing.Font"/> for the text
        /// </summary>
        [XmlIgnore]
        [Category("Layout")]
        public Font Font
        {
            get
            {
                if (_font == null)
                {
                    if (FontData != null)
                    {
                        // Parsed once and cached; later changes to FontData do not reach the
                        // cached Font.
                        _font = FontUtil.ParseFont(FontData);
                    }

                    if (_font == null)
                    {// still not a valid font to return generic 
                        // Not cached, so a FontData set later can still be parsed on the next
                        // read.
                        return DefaultFont;
                    }

                }
                return _font;
            }
            set
            {
                _font = value;
                // Keeps FontData in step so the font is written to the "font" attribute on
                // serialization.
                FontData = FontUtil.ParseFont(_font);
            }
        }
		/// <summary>
		/// The <see cref="System.Drawing.Color"/> for the text
		/// </summary>
		[XmlIgnore]
        [Category("Layout")]
        [Description("Set the color of the text")]
		public Color FontColor
        {
            get
            {
                return _fontColor;
            }
            set
            {
                _fontColor = value;
            }
        }
		/// <summary>
		/// The <see cref="StringFormat"/> for the text. Do not modify the StringFormat directly; create a new one and assign it to this property.
		/// </summary>
		[XmlIgnore]
        [Browsable(false)]
        public StringFormat StringFormat
        {
            get
            {
                if (_stringFormat == null)
                {
                    if (StringFormatData != null)
                    {
                        _stringFormat = FontUtil.ParseStringFormat(StringFormatData);
                    }
                    
                    if (_stringFormat == null)
                    {// still not a valid stringformat return generic stringformat
                        // Not cached into _stringFormat, so an unparsable or missing
                        // StringFormatData is tried again on each read.
                        return DefaultStringFormat;
                    }
                }
                return _stringFormat;
            }
        }
		
		/// <summary>
		/// The <see cref="ProcessMapTextInfoLocation "/> for the text.
		/// </summary>
		[Category("Layout")]
        [XmlAttribute("location")]
        public ProcessMapTextInfoLocation Location
        {
            get { return _location; }
            set { _location = value; }
        }

        /// <summary>
        /// MaxWidth of the text elements in editor coordinates
        /// </summary>
        [Category("Layout")]
        [XmlAttribute("maxWidth")]
        public int MaxWidth
        {
            get { return _maxWidth; }
            set { _maxWidth = value; }
        }

        /// <summary>
        /// /// <summary>
        ///  Returns a string describing the StringFormat for text.
        ///  StringFormat is defined on the format below:
        ///  alignment[, lineAlignment]
        /// alignment and lineAlignment can be one of the following.
        /// Center, far or near
        ///  </summary>
        /// </summary>
        /// <returns>Returns a string describing the StringFormat for text.</returns>
        [XmlAttribute("stringFormat")]
        [Category("Layout")]
        [Description("StringFormat is defined on the format below:\n alignment[, lineAlignment]\nalignment and lineAlignment can be one of the following.\nCenter, far or near")]
        public string StringFormatData
        {
            get { return _stringFormatData; }
            set { _stringFormatData = value; }
        }

        private string _textSvgBoundsId;

        /// <summary>
        /// Id of the SVG element that bounds this text in a version 2 symbol.
        /// </summary>
        [XmlAttribute("textSvgBoundsId")]
        [Category("Layout")]
        public string TextSvgBoundsId
        {
            get { return _textSvgBoundsId; }
            set { _textSvgBoundsId = value; }
        }

        private LocalizedStringList _title;

        /// <summary>
        /// The label of this text in each language; created on first read, so it is never null.
        /// </summary>
        [XmlArray("Title")]
        [XmlArrayItem("LocalizedString")]
        public LocalizedStringList Title
        {
            get
            {
                if (_title == null)
                {
                    _title = new LocalizedStringList();
                }
                return _title;
            }
            set { _title = value; }
        }

        private bool _useDefaultTextColor = false;

        /// <summary>
        /// If true this text will use the default textcolor set on the symbol
        /// </summary>
        [XmlAttribute("useDefaultTextColor")]
        [DefaultValue(false)]
        [Description("If true this text will use the default textcolor set on the symbol")]
        [Category("Layout")]
        public bool UseDefaultTextColor
        {
            get { return _useDefaultTextColor; }
            set { _useDefaultTextColor = value; }
        }

		private Color _contentLinkedColor = Color.Empty;

		/// <summary>
		/// Gets or sets the color of the text when it has linked content.
		/// </summary>
		[XmlIgnore]
		[Category("Layout")]
		[Description("Set the color of the text when it has content")]
		public Color ContentLinkedColor
		{
			get
			{
				return _contentLinkedColor;
			}
			set
			{
				_contentLinkedColor = value;
			}
		}

		[Browsable(false)]
		[XmlAttribute("contentLinkedColor")]
		public string ContentLinkedColorData
		{
			// ContentLinkedColor is XmlIgnore; this string property carries it through
			// serialization.
			get { return ImageUtil.ColorToRgbString(_contentLinkedColor); }
			set { _contentLinkedColor = ImageUtil.ParseColor(value); }
		}

		#region Constructor(s)
		[Obsolete("only used by XML serialization")]
        public ProcessMapTextInfo()
        {}

        public ProcessMapTextInfo(ProcessMapTextInfoLocation location, int maxWidth)
        {
            _location = location;
            _maxWidth = maxWidth;
        }

        /// <summary>
        ///  Initializes a new instance of the ProcessMapTextInfo with similar properties.
        /// to the specified ProcessMapTextInfo
        /// </summary>
        /// <param name="textInfo">ProcessMapTextInfo object.</param>
        public ProcessMapTextInfo(ProcessMapTextInfo textInfo)
        {
            // Copies width, location, font and string format data, and the colour settings.
            _maxWidth = textInfo._maxWidth;
            _location = textInfo._location;
            _fontColor = textInfo._fontColor;
            _useDefaultTextColor = textInfo._useDefaultTextColor;
            _contentLinkedColor = textInfo._contentLinkedColor;
// ReSharper disable DirectAssignmentToNonDefaultConstructorInitializedField
            FontData = textInfo.FontData;
            StringFormatData = textInfo.StringFormatData;
// ReSharper restore DirectAssignmentToNonDefaultConstructorInitializedField
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a new <see cref="ProcessMapTextInfo"/> object with similar properties 
        /// to this instance of <see cref="ProcessMapTextInfo"/>.
        /// </summary>
        
        public object Clone()
        {
            // The cached Font and StringFormat are not copied; they are re-parsed from the
            // copied data.
            return new ProcessMapTextInfo(this);
        }

        #endregion
    }

}
