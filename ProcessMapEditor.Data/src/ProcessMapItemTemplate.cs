/*
 * Base template for process map symbols, read from and written to XML by hand through
 * IXmlSerializable. Load opens a file or reader and calls Read, which finds the
 * ProcessMapItemTemplate element and creates the subclass named by its xsi:type. It then copies
 * the attributes into fields and walks the child elements (icon, SVG images, connectors, text and
 * title info with their localized strings) until the element's end tag. XmlSerializer instead
 * calls ReadXml, which passes Read the instance it already made. WriteXml writes the same
 * attributes plus SvgIconImage and the V3 members, and subclasses append their own elements after
 * calling base.WriteXml.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;
using System.IO;

namespace ProcessMapEditor.Data
{
    [XmlInclude(typeof(Data.Templates.SvgSymbolTemplate))]
    [XmlInclude(typeof(Data.Templates.SvgBackgroundSymbolTemplate))]
    [XmlInclude(typeof(Data.Templates.SwimlaneTemplate))]
    public partial class ProcessMapItemTemplate : IXmlSerializable
    {
        #region fields
        /// <summary>
        /// Built on the first read of Serializer and then shared by every instance.
        /// </summary>
        private static XmlSerializer _serializer;
        /// <summary>
        /// Holds the xsi:type text found by Read, which is an empty string when the attribute is
        /// absent. It stays null for templates created in code. WriteXml writes it back, so a
        /// loaded template keeps the type it was read as.
        /// </summary>
        private string _symbolType;
        /// <summary>
        /// Stays -1 after Read when the XML has no templateId attribute.
        /// </summary>
        private int _id = -1;
        private string _name;
        private int _zLayer;
        private bool _resizeable;
        private bool _rotate;
        private bool _rotateContent;
        /// <summary>
        /// Size.Empty is 0 by 0, so by default there is no lower bound on resizing.
        /// </summary>
        private Size _minimumSize = Size.Empty;
        /// <summary>
        /// No limit unless the template sets one.
        /// </summary>
        private Size _maximumSize = new Size(int.MaxValue, int.MaxValue);
        /// <summary>
        /// Size.Empty here means "not set"; SvgSymbolTemplate.Size fills it from the SVG viewport
        /// on first read.
        /// </summary>
        private Size _Size = Size.Empty;
        private string _polygonDefinition;
        private ProcessMapSvgInfo _svgIconImage;
        /// <summary>
        /// -1 means unlimited, matching the DefaultValue on MaxNoOfLinks; Read keeps -1 when
        /// maxNoOfLinks is absent.
        /// </summary>
        private int _maxNoOfLinks = -1;
        private bool _linksDisabled;
        /// <summary>
        /// Defaults to true, and Read keeps true unless an affectRouting attribute is present.
        /// </summary>
        private bool _affectRouting = true;
        private int _defaultRotation;

        /// <summary>
        /// Static and writable, so a change affects every template in the process.
        /// </summary>
        public static Size TemplateIconSize = new Size(32, 32);
        #endregion

        #region properties
        /// <summary>
        /// The override gives ProcessMapItemTemplateList an XmlRoot attribute with nothing set.
        /// There is no locking, so concurrent first reads may each build a serializer before one is
        /// kept.
        /// </summary>
        private static XmlSerializer Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    XmlAttributes attrs = new XmlAttributes();
                    attrs.XmlRoot = new XmlRootAttribute();
                    XmlAttributeOverrides overrides = new XmlAttributeOverrides();
                    overrides.Add(typeof(ProcessMapItemTemplateList), attrs);
                    _serializer = new XmlSerializer(typeof(ProcessMapItemTemplate), overrides);
                }
                return _serializer;
            }
        }

        [XmlAttribute("templateId")]
        [System.ComponentModel.Category("Identification")]
        [System.ComponentModel.Description("The id of the template, must be unique")]
        public int Id
        {
            get { return _id; }
            // Read writes _id directly, so no setter logic runs while loading.
            set { _id = value; }
        }
        /// <summary>
        /// The name that is displayed to the map designer
        /// </summary>
        [System.ComponentModel.Description("The name is displayed below the icon in the symbol palette")]
        [System.ComponentModel.Category("Identification")]
        [XmlAttribute("name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The z-layer in which the items will be drawn, higher values are drawn before smaller values
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [XmlAttribute("zLayer")]
        public int ZLayer
        {
            get { return _zLayer; }
            set { _zLayer = value; }
        }

        /// <summary>
        /// Specifies whether or not the symbol is resizable
        /// </summary>
        [XmlAttribute("resizable")]
        [System.ComponentModel.Category("Behavior")]
        public bool Resizable
        {
            get { return _resizeable; }
            set { _resizeable = value; }
        }
        /// <summary>
        /// Specifies whether or not the symbol is rotatable
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [XmlAttribute("rotate")]
        public bool Rotate
        {
            get { return _rotate; }
            set { _rotate = value; }
        }
        /// <summary>
        /// Specifies whether or not the content of the symbol is rotated.
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [XmlAttribute("rotateContent")]
        public bool RotateContent
        {
            get { return _rotateContent; }
            set { _rotateContent = value; }
        }

        /// <summary>
        /// MinimumWidth and MinimumHeight are the XML form of MinimumSize. MinimumSize itself is
        /// XmlIgnore, and these two are hidden from the property grid, so each value has one place
        /// in each view.
        /// </summary>
        [XmlAttribute("minimumWidth")]
        [Browsable(false)]
        public int MinimumWidth
        {
            get { return _minimumSize.Width; }
            set { _minimumSize.Width = value; }
        }
        [XmlAttribute("minimumHeight")]
        [Browsable(false)]
        public int MinimumHeight
        {
            get { return _minimumSize.Height; }
            set { _minimumSize.Height = value; }
        }
        /// <summary>
        /// The minimum size that a symbol based on this template can be resized to
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Category("Layout")]
        public Size MinimumSize
        {
            get { return _minimumSize; }
            set { _minimumSize = value; }
        }

        /// <summary>
        /// Same split as the minimum size; before either is set, both components are int.MaxValue.
        /// </summary>
        [XmlAttribute("maximumWidth")]
        [Browsable(false)]
        public int MaximumWidth
        {
            get { return _maximumSize.Width; }
            set { _maximumSize.Width = value; }
        }
        [XmlAttribute("maximumHeight")]
        [Browsable(false)]
        public int MaximumHeight
        {
            get { return _maximumSize.Height; }
            set { _maximumSize.Height = value; }
        }
        /// <summary>
        /// The maximum size that a symbol based on this template can be resized to
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Category("Layout")]
        public Size MaximumSize
        {
            get { return _maximumSize; }
            set { _maximumSize = value; }
        }

        /// <summary>
        /// Width and Height read and write _Size directly, so they skip the virtual Size property
        /// and the SVG fallback in SvgSymbolTemplate.
        /// </summary>
        [XmlAttribute("width")]
        [Browsable(false)]
        public int Width
        {
            get { return _Size.Width; }
            set { _Size.Width = value; }
        }
        [XmlAttribute("height")]
        [Browsable(false)]
        public int Height
        {
            get { return _Size.Height; }
            set { _Size.Height = value; }
        }

        /// <summary>
        /// The size that a symbol based on this template should have
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public virtual Size Size
        {
            // Virtual so SvgSymbolTemplate can supply a size taken from its image while this field
            // is still Size.Empty.
            get { return _Size; }
            set { _Size = value; }
        }

        [XmlAttribute("polygonDefinition")]
        [Category("Layout")]
        [Description("Contains a csv list of coordinates that definies the polygon that outlines the template.\nIf the field is left blank, an approximation will be done based on the svg image and this approximation will be accurate with most of the images.")]
        public string PolygonDefinition {
            // After Read this is an empty string, not null, when the attribute is missing.
            get { return _polygonDefinition; }
            set { _polygonDefinition = value; }
        }

        [Category("Images")]
        [Editor(typeof(Data.Design.ProcessMapSvgInfoEditor), typeof(UITypeEditor))]
        public ProcessMapSvgInfo SvgIconImage
        {
            get { return _svgIconImage; }
            set { _svgIconImage = value; }
        }

        [DefaultValue(-1)]
        [Category("Behavior")]
        [Description("The max number of document links that can exist on a symbol. -1 is unlimited")]
        [XmlAttribute("maxNoOfLinks")]
        public int MaxNoOfLinks
        {
            // The value is only stored here; the limit is not enforced in this class.
            get { return _maxNoOfLinks; }
            set { _maxNoOfLinks = value; }
        }

        [XmlAttribute("linksDisabled")]
        [Category("Behavior")]
        public bool LinksDisabled
        {
            get { return _linksDisabled; }
            set { _linksDisabled = value; }
        }

        [XmlAttribute("affectRouting")]
        [Category("Behavior")]
        public bool AffectRouting
        {
            get { return _affectRouting; }
            set { _affectRouting = value; }
        }

        [XmlAttribute("defaultRotation")]
        [Category("Behavior")]
        public int DefaultRotation
        {
            get { return _defaultRotation; }
            set { _defaultRotation = value; }
        }
        #endregion

        #region constructor
        
        public ProcessMapItemTemplate()
        {
        }
        #endregion

        #region static methods
        /// <summary>
        /// XmlResolver is null, so external resources referenced by the document are not resolved.
        /// Load(XmlReader) closes the reader once the template has been read.
        /// </summary>
        public static ProcessMapItemTemplate Load(string path)
        {
            FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            XmlTextReader reader = new XmlTextReader(file);
            reader.XmlResolver = null;
            ProcessMapItemTemplate template = ProcessMapItemTemplate.Load(reader);
            return template;
        }

        /// <summary>
        /// Passing null makes Read search for the template element and choose the class from
        /// xsi:type.
        /// </summary>
        public static ProcessMapItemTemplate Load(XmlReader reader)
        {
            ProcessMapItemTemplate template = Read(reader, null);
            reader.Close();
            return template;
        }

        /// <summary>
        /// With a template given (ReadXml), the reader stands on that template's element, whatever
        /// its name, and the element is read into it; otherwise the element is searched for and the
        /// template made from its xsi:type. The reader ends after the element's end tag.
        /// </summary>
        private static ProcessMapItemTemplate Read(XmlReader reader, ProcessMapItemTemplate template)
        {
            // These flags record whether a TextInfo or TitleInfo element is open. Title and
            // LocalizedString children go to whichever one is open, and each flag is cleared by
            // the matching end tag.
            bool isTextInfo = false;
            bool isTitleInfo = false;
            // True on the ReadXml path, where the reader already stands on the element. The first
            // loop pass then skips reader.Read() and treats the current element as the template,
            // whatever its name.
            bool started = template != null;
            // Stays -1 until the template element is found, then holds that element's depth. Only
            // the end tag at that depth stops the loop, so nested end tags such as TextInfo do not
            // end it.
            int depth = -1;
            // Short-circuit: while started is true, reader.Read() is not called, so the current
            // node is processed first.
            while (started || reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // While searching (depth < 0), only an element named ProcessMapItemTemplate
                    // can start a template. Once started, a nested element of that name falls
                    // through to the later branches.
                    if (started || (depth < 0 && reader.Name == "ProcessMapItemTemplate"))
                    {
                        // getStringAttribute returns an empty string when xsi:type is missing, and
                        // that matches none of the names below.
                        string type = getStringAttribute(reader, "xsi:type");
                        if (template != null)
                        {
                            // XmlSerializer has already made the instance to fill.
                        }
                        else if ("ConnectableTemplate".Equals(type))
                        {
                            // The xsi:type chooses the class only on the Load path. For example
                            // xsi:type="SwimlaneTemplate" yields a SwimlaneTemplate, while an
                            // empty or unknown type yields a plain ProcessMapItemTemplate.
                            template = new Data.Templates.ConnectableTemplate();
                        }
                        else if ("SvgSymbolTemplate".Equals(type))
                        {
                            template = new Data.Templates.SvgSymbolTemplate();
                        }
                        else if ("SvgBackgroundSymbolTemplate".Equals(type))
                        {
                            template = new Data.Templates.SvgBackgroundSymbolTemplate();
                        }
                        else if ("SwimlaneTemplate".Equals(type))
                        {
                            template = new Data.Templates.SwimlaneTemplate();
                        }
                        else
                        {
                            template = new ProcessMapItemTemplate();
                        }
                        // The type text is stored even when XmlSerializer supplied the instance,
                        // so WriteXml writes back exactly what was read.
                        template._symbolType = type;
                        // Each optional attribute overrides the field's default only when present.
                        // Present values go through Int32.Parse or Boolean.Parse, which throw on
                        // text they cannot parse, including an empty value.
                        if (!isAttributeNull(reader, "templateId"))
                        {
                            template._id = getIntAttribute(reader, "templateId");
                        }
                        // Name and polygonDefinition become empty strings, not null, when absent.
                        template._name = getStringAttribute(reader, "name");
                        if (!isAttributeNull(reader, "zLayer"))
                        {
                            template._zLayer = getIntAttribute(reader, "zLayer");
                        }
                        if (!isAttributeNull(reader, "resizable"))
                        {
                            template._resizeable = getBoolAttribute(reader, "resizable");
                        }
                        if (!isAttributeNull(reader, "rotate"))
                        {
                            template._rotate = getBoolAttribute(reader, "rotate");
                        }
                        if (!isAttributeNull(reader, "rotateContent"))
                        {
                            template._rotateContent = getBoolAttribute(reader, "rotateContent");
                        }
                        if (!isAttributeNull(reader, "minimumWidth"))
                        {
                            template._minimumSize.Width = getIntAttribute(reader, "minimumWidth");
                        }
                        if (!isAttributeNull(reader, "minimumHeight"))
                        {
                            template._minimumSize.Height = getIntAttribute(reader, "minimumHeight");
                        }
                        if (!isAttributeNull(reader, "width"))
                        {
                            template._Size.Width = getIntAttribute(reader, "width");
                        }
                        if (!isAttributeNull(reader, "height"))
                        {
                            template._Size.Height = getIntAttribute(reader, "height");
                        }
                        template._polygonDefinition = getStringAttribute(reader, "polygonDefinition");

                        if (!isAttributeNull(reader, "maxNoOfLinks"))
                        {
                            template._maxNoOfLinks = getIntAttribute(reader, "maxNoOfLinks");
                        }
                        if (!isAttributeNull(reader, "linksDisabled"))
                        {
                            template._linksDisabled = getBoolAttribute(reader, "linksDisabled");
                        }
                        if (!isAttributeNull(reader, "affectRouting"))
                        {
                            template._affectRouting = getBoolAttribute(reader, "affectRouting");
                        }
                        if (!isAttributeNull(reader, "defaultRotation")) {
                            template._defaultRotation = getIntAttribute(reader, "defaultRotation");
                        }
                        if (!isAttributeNull(reader, "maximumWidth"))
                        {
                            template._maximumSize.Width = getIntAttribute(reader, "maximumWidth");
                        }
                        if (!isAttributeNull(reader, "maximumHeight"))
                        {
                            template._maximumSize.Height = getIntAttribute(reader, "maximumHeight");
                        }
                        // Cleared so that every later pass advances the reader with reader.Read().
                        started = false;
                        // An empty element has no children and no end tag.
                        if (reader.IsEmptyElement)
                        {
                            // An empty element has no end tag, so the method returns here, with
                            // the reader after the element and depth still -1, which also skips
                            // the ReadEndElement below.
                            reader.Read();
                            return template;
                        }
                        // The depth is recorded only after the attributes are read, so the end-tag
                        // check below cannot match before the template exists.
                        depth = reader.Depth;
                    }
                    else if (reader.Name == "SvgIconImage")
                    {
                        string imageName = getStringAttribute(reader, "imageName");
                        // A missing imageName gives a ProcessMapSvgInfo built from an empty
                        // string.
                        template._svgIconImage = new ProcessMapSvgInfo(imageName);
                    }
                    else if (reader.Name == "SvgImage")
                    {
                        ((Data.Templates.SvgSymbolTemplate) template).SvgImage = new ProcessMapSvgInfo(getStringAttribute(reader, "imageName"));
                    }
                    else if (reader.Name == "SvgShadowImage")
                    {
                        ((Data.Templates.SvgSymbolTemplate) template).SvgShadowImage = new ProcessMapSvgInfo(getStringAttribute(reader, "imageName"));
                    }
                    else if (reader.Name == "Connectors")
                    {
                        ((Data.Templates.ConnectableTemplate) template).Connectors = new ProcessMapItemConnectorList();
                    }
                    else if (reader.Name == "ProcessMapItemConnector")
                    {
                        // SvgImage, SvgShadowImage and Connectors cast the template to the
                        // subclass. These elements under a template of another class throw
                        // InvalidCastException. Connectors starts a new list that the following
                        // ProcessMapItemConnector elements fill.
                        ProcessMapItemConnector con = new ProcessMapItemConnector();
                        if (!isAttributeNull(reader, "connectorId"))
                        {
                            con.Id = getIntAttribute(reader, "connectorId");
                        }
                        // The type text is upper-cased, so the enum names that ConnectableTemplate
                        // writes match: for example "Left" becomes "LEFT" and selects Left. Any
                        // other text, including a missing attribute, leaves ConnectorType as the
                        // new connector had it.
                        string conType = getStringAttribute(reader, "connectorType").ToUpper();
                        if ("UP".Equals(conType))
                        {
                            con.ConnectorType = ProcessMapItemConnectorTypes.Up;
                        }
                        else if ("RIGHT".Equals(conType))
                        {
                            con.ConnectorType = ProcessMapItemConnectorTypes.Right;
                        }
                        else if ("LEFT".Equals(conType))
                        {
                            con.ConnectorType = ProcessMapItemConnectorTypes.Left;
                        }
                        else if ("DOWN".Equals(conType))
                        {
                            con.ConnectorType = ProcessMapItemConnectorTypes.Down;
                        }
                        
                        if (!isAttributeNull(reader, "x"))
                        {
                            // getFloatAttribute accepts either '.' or ',' as the decimal
                            // separator.
                            con.X = getFloatAttribute(reader, "x");
                        }
                        if (!isAttributeNull(reader, "y"))
                        {
                            con.Y = getFloatAttribute(reader, "y");
                        }

                        ((Data.Templates.ConnectableTemplate) template).Connectors.Add(con);
                    }
                    else if (reader.Name == "TextInfo")
                    {
                        // The new ProcessMapTextInfo replaces the one created by
                        // SvgSymbolTemplate's field initializer, and only the attributes read
                        // below come from the XML.
                        isTextInfo = true;
                        ProcessMapTextInfo textInfo = new ProcessMapTextInfo();
                        textInfo.FontData = getStringAttribute(reader, "font");
                        if (!isAttributeNull(reader, "maxWidth"))
                        {
                            textInfo.MaxWidth = getIntAttribute(reader, "maxWidth");
                        }
                        textInfo.StringFormatData = getStringAttribute(reader, "stringFormat");
                        textInfo.TextSvgBoundsId = getStringAttribute(reader, "textSvgBoundsId");
                        if (!isAttributeNull(reader, "useDefaultTextColor"))
                        {
                            textInfo.UseDefaultTextColor = getBoolAttribute(reader, "useDefaultTextColor");
                        }
                        ((ProcessMapEditor.Data.Templates.SvgSymbolTemplate) template).TextInfo = textInfo;
                    }
                    else if (reader.Name == "TitleInfo")
                    {
                        // Same handling as TextInfo; the flag routes the following Title and
                        // LocalizedString elements to TitleInfo.
                        isTitleInfo = true;
                        ProcessMapTextInfo titleInfo = new ProcessMapTextInfo();
                        titleInfo.FontData = getStringAttribute(reader, "font");
                        if (!isAttributeNull(reader, "maxWidth"))
                        {
                            titleInfo.MaxWidth = getIntAttribute(reader, "maxWidth");
                        }
                        titleInfo.StringFormatData = getStringAttribute(reader, "stringFormat");
                        titleInfo.TextSvgBoundsId = getStringAttribute(reader, "textSvgBoundsId");
                        if (!isAttributeNull(reader, "useDefaultTextColor"))
                        {
                            titleInfo.UseDefaultTextColor = getBoolAttribute(reader, "useDefaultTextColor");
                        }
                        ((ProcessMapEditor.Data.Templates.SvgSymbolTemplate) template).TitleInfo = titleInfo;
                    }
                    else if (reader.Name == "Title")
                    {
                        // TitleInfo is checked first. A Title outside both info elements is
                        // ignored.
                        if (isTitleInfo)
                        {
                            ((ProcessMapEditor.Data.Templates.SvgSymbolTemplate) template).TitleInfo.Title = new LocalizedStringList();
                        }
                        else if (isTextInfo)
                        {
                            ((ProcessMapEditor.Data.Templates.SvgSymbolTemplate) template).TextInfo.Title = new LocalizedStringList();
                        }
                    }
                    else if (reader.Name == "LocalizedString")
                    {
                        LocalizedString title = new LocalizedString();
                        title.LanguageId = getStringAttribute(reader, "languageId");
                        // ReadString consumes the element's text, so the loop's next Read
                        // continues after this string.
                        title.Value = reader.ReadString();
                        // A string is dropped when no Title list has been started in the open info
                        // element.
                        if (isTitleInfo && ((ProcessMapEditor.Data.Templates.SvgSymbolTemplate)template).TitleInfo.Title != null)
                        {
                            ((ProcessMapEditor.Data.Templates.SvgSymbolTemplate) template).TitleInfo.Title.Add(title);
                        }
                        else if (isTextInfo && ((ProcessMapEditor.Data.Templates.SvgSymbolTemplate) template).TextInfo.Title != null)
                        {
                            ((ProcessMapEditor.Data.Templates.SvgSymbolTemplate) template).TextInfo.Title.Add(title);
                        }
                    }
                    else if (template != null)
                    {
                        // The V3 members (ProcessMapItemTemplate.V3.cs); other elements are skipped.
                        template.ReadV3Element(reader);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // depth is -1 until the template starts, and reader depths are never negative,
                    // so this matches only the template's own end tag.
                    if (reader.Depth == depth)
                    {
                        break;
                    }
                    else if (reader.Name == "TextInfo")
                    {
                        isTextInfo = false;
                    }
                    else if (reader.Name == "TitleInfo")
                    {
                        isTitleInfo = false;
                    }
                }
            }
            if (depth >= 0)
            {
                // Consumes the template's end tag, so the reader ends after the element. This
                // matters for XmlSerializer, which continues reading from there. When no element
                // was found, the method returns null on the Load path.
                reader.ReadEndElement();
            }
            return template;
        }
        #endregion

        #region IXmlSerializable Members
        public XmlSchema GetSchema()
        {
            // Returning null is the usual IXmlSerializable answer when no schema is supplied.
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // Subclasses re-implement IXmlSerializable and call this same protected ReadXml,
            // because Read already handles every subclass's elements.
            ReadXml(reader);
        }
        /// <summary>
        /// Reads the layout that WriteXml writes into this instance; XmlSerializer makes the
        /// instance from the type it was given, so the xsi:type in the XML does not choose it.
        /// </summary>
        protected void ReadXml(XmlReader reader)
        {
            // MoveToContent skips the declaration, comments and whitespace, so the reader stands
            // on the element that Read assumes when started is true.
            reader.MoveToContent();
            Read(reader, this);
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }
        /// <summary>
        /// Subclasses hide this with new and call it first, so the base attributes and elements
        /// always come before the subclass elements.
        /// </summary>
        protected void WriteXml(XmlWriter writer)
        {
            // Writing _symbolType back preserves the subclass for Load; a template created in code
            // has a null type here, so its class name is written instead.
            writer.WriteAttributeString("xsi", "type", "http://www.w3.org/2001/XMLSchema-instance", _symbolType ?? GetType().Name);
            // Every field is written, defaults included, so a round trip through Read restores
            // them. Numbers use the current culture's ToString, and booleans are written as
            // "True"/"False", which Boolean.Parse accepts.
            writer.WriteAttributeString("templateId", _id.ToString());
            writer.WriteAttributeString("name", _name);
            writer.WriteAttributeString("zLayer", _zLayer.ToString());
            writer.WriteAttributeString("resizable", _resizeable.ToString());
            writer.WriteAttributeString("rotate", _rotate.ToString());
            writer.WriteAttributeString("rotateContent", _rotateContent.ToString());
            writer.WriteAttributeString("minimumWidth", _minimumSize.Width.ToString());
            writer.WriteAttributeString("minimumHeight", _minimumSize.Height.ToString());
            writer.WriteAttributeString("width", _Size.Width.ToString());
            writer.WriteAttributeString("height", _Size.Height.ToString());
            writer.WriteAttributeString("polygonDefinition", _polygonDefinition);
            writer.WriteAttributeString("maxNoOfLinks", _maxNoOfLinks.ToString());
            writer.WriteAttributeString("linksDisabled", _linksDisabled.ToString());
            writer.WriteAttributeString("affectRouting", _affectRouting.ToString());
            writer.WriteAttributeString("defaultRotation", _defaultRotation.ToString());
            writer.WriteAttributeString("maximumWidth", _maximumSize.Width.ToString());
            writer.WriteAttributeString("maximumHeight", _maximumSize.Height.ToString());
            // A template without an icon writes no SvgIconImage element.
            if (_svgIconImage != null)
            {
                writer.WriteStartElement("SvgIconImage");
                writer.WriteAttributeString("imageName", _svgIconImage.ImageName);
                writer.WriteEndElement();
            }
            // The V3 members are written after the icon and before any subclass elements.
            WriteV3Xml(writer);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Turns a missing attribute into an empty string, so string fields read from XML are never
        /// null.
        /// </summary>
        private static string getStringAttribute(XmlReader reader, string attribute)
        {
            if (reader.GetAttribute(attribute) != null)
            {
                return reader.GetAttribute(attribute);
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Boolean.Parse throws on a missing attribute, so callers check isAttributeNull first.
        /// </summary>
        private static bool getBoolAttribute(XmlReader reader, string attribute)
        {
            return Boolean.Parse(reader.GetAttribute(attribute));
        }
        /// <summary>
        /// Int32.Parse uses the current culture, the same one ToString used in WriteXml.
        /// </summary>
        private static int getIntAttribute(XmlReader reader, string attribute)
        {
            return Int32.Parse(reader.GetAttribute(attribute));
        }
        /// <summary>
        /// Both separators are mapped to the current culture's decimal separator before parsing.
        /// For example, under a culture that uses ',', "1.5" becomes "1,5" and parses as 1.5.
        /// NumberStyles.Float allows no group separators, so a value with both '.' and ',' fails to
        /// parse.
        /// </summary>
        private static float getFloatAttribute(XmlReader reader, string attribute)
        {
            string floatString = reader.GetAttribute(attribute);
            // the decimal separator of the input is not known, so both '.' and ',' are converted
            floatString = floatString.Replace('.', NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0]);
            floatString = floatString.Replace(',', NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0]);
            return float.Parse(floatString, NumberStyles.Float);
        }
        /// <summary>
        /// True only when the attribute is absent; an attribute with an empty value counts as
        /// present and is then passed to a parser.
        /// </summary>
        private static bool isAttributeNull(XmlReader reader, string attribute)
        {
            if (reader.GetAttribute(attribute) != null)
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
