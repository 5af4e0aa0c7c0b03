/*
 * Connectable template drawn from an SVG image with an optional shadow image and two text areas:
 * TextInfo, placed in the middle by default, and TitleInfo, at the top left by default. Its Size
 * falls back to the SVG viewport while no size is set. WriteXml extends the base output: base
 * attributes, icon, V3 members and Connectors, then SvgImage, SvgShadowImage, TextInfo and
 * TitleInfo. Read in the base class parses these elements back.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using Se.AlteTec.Windows.Forms.Design;
using ProcessMapEditor.Data.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace ProcessMapEditor.Data.Templates
{
    public class SvgSymbolTemplate : ConnectableTemplate, IXmlSerializable
    {
        #region fields
        private ProcessMapSvgInfo _svgImage;
        private ProcessMapSvgInfo _svgShadowImage;
        /// <summary>
        /// These defaults stand for templates created in code. Loading replaces them when the XML
        /// has TextInfo or TitleInfo elements.
        /// </summary>
        private ProcessMapTextInfo _textInfo = new ProcessMapTextInfo(ProcessMapTextInfoLocation.Middle, 0);
        private ProcessMapTextInfo _titleInfo = new ProcessMapTextInfo(ProcessMapTextInfoLocation.TopLeft, 0);

        #endregion

        #region properties

        [Category("Images")]
        [Editor(typeof(Data.Design.ProcessMapSvgInfoEditor), typeof(UITypeEditor))]
        public ProcessMapSvgInfo SvgImage
        {
            get { return _svgImage; }
            set { _svgImage = value; }
        }
        [Editor(typeof(ProcessMapSvgInfoEditor), typeof(UITypeEditor))]
        [Category("Images")]
        public ProcessMapSvgInfo SvgShadowImage
        {
            get { return _svgShadowImage; }
            set { _svgShadowImage = value; }
        }
        [Editor(typeof(PropertyGridEditor), typeof(UITypeEditor))]
        public ProcessMapTextInfo TextInfo
        {
            get { return _textInfo; }
            set { _textInfo = value; }
        }
        [Editor(typeof(PropertyGridEditor), typeof(UITypeEditor))]
        public ProcessMapTextInfo TitleInfo
        {
            get { return _titleInfo; }
            set { _titleInfo = value; }
        }

        /// <summary>
        /// Overrided to set de default size of the template if not set
        /// </summary>
        [XmlIgnore]
        public override Size Size
        {
            get
            {
                // The first read with an image and no stored size writes the viewport size through
                // the setter. Later reads return that stored size even if SvgImage changes, unless
                // Size is set back to Size.Empty. Width and Height bypass this fallback.
                if (base.Size == Size.Empty && SvgImage != null)
                {
                    Size = SvgImage.ViewPortSize.ToSize();
                }
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        #endregion

        #region constructor
        [Obsolete("This constructor is only used by serialization")]
        public SvgSymbolTemplate() {}
        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// Hides the base GetSchema; both return null.
        /// </summary>
        public new XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Re-implemented so that XmlSerializer calls this class's WriteXml, which hides
        /// ConnectableTemplate's with new.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            ReadXml(reader);
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }
        /// <summary>
        /// The element order here, TextInfo then TitleInfo each with a Title list, matches what
        /// Load looks for.
        /// </summary>
        protected new void WriteXml(XmlWriter writer)
        {
            // Writes the base attributes, icon, V3 members and Connectors first.
            base.WriteXml(writer);
            // The images are named like SvgIconImage, and only when set.
            if (_svgImage != null)
            {
                writer.WriteStartElement("SvgImage");
                writer.WriteAttributeString("imageName", _svgImage.ImageName);
                writer.WriteEndElement();
            }
            if (_svgShadowImage != null)
            {
                writer.WriteStartElement("SvgShadowImage");
                writer.WriteAttributeString("imageName", _svgShadowImage.ImageName);
                writer.WriteEndElement();
            }
            // TextInfo and TitleInfo are always written, and each gets a Title element even with
            // no strings. Read then creates an empty Title list rather than leaving it unset.
            writer.WriteStartElement("TextInfo");
            writer.WriteAttributeString("font", _textInfo.FontData);
            writer.WriteAttributeString("stringFormat", _textInfo.StringFormatData);
            writer.WriteAttributeString("textSvgBoundsId", _textInfo.TextSvgBoundsId);
            // MaxWidth and UseDefaultTextColor are written with ToString, matching the Int32.Parse
            // and Boolean.Parse used when reading.
            writer.WriteAttributeString("maxWidth", _textInfo.MaxWidth.ToString());
            writer.WriteAttributeString("useDefaultTextColor", _textInfo.UseDefaultTextColor.ToString());
            writer.WriteStartElement("Title");
            for (int i = 0; i < _textInfo.Title.Count; i++)
            {
                writer.WriteStartElement("LocalizedString");
                writer.WriteAttributeString("languageId", _textInfo.Title[i].LanguageId);
                // WriteString escapes the text, and ReadString returns it unescaped.
                writer.WriteString(_textInfo.Title[i].Value);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            // TitleInfo is written the same way as TextInfo. Read routes its children by the
            // isTitleInfo flag, so the two lists stay apart.
            writer.WriteStartElement("TitleInfo");
            writer.WriteAttributeString("font", _titleInfo.FontData);
            writer.WriteAttributeString("stringFormat", _titleInfo.StringFormatData);
            writer.WriteAttributeString("textSvgBoundsId", _titleInfo.TextSvgBoundsId);
            writer.WriteAttributeString("maxWidth", _titleInfo.MaxWidth.ToString());
            writer.WriteAttributeString("useDefaultTextColor", _titleInfo.UseDefaultTextColor.ToString());
            writer.WriteStartElement("Title");
            for (int i = 0; i < _titleInfo.Title.Count; i++)
            {
                writer.WriteStartElement("LocalizedString");
                writer.WriteAttributeString("languageId", _titleInfo.Title[i].LanguageId);
                writer.WriteString(_titleInfo.Title[i].Value);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        #endregion
    }
}
