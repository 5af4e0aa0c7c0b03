using System.Xml;
using System.Xml.Serialization;
using Se.AlteTec.Collections.Generic;
using ProcessMapEditor.Data.V3;

namespace ProcessMapEditor.Data
{
    /// <summary>
    /// The members of a V3 template: the MindFusion shape, names by language, shadow and fill.
    /// In XML they are the child elements Shadow, ShapePlaceholder, NameDictionary and Brush.
    /// </summary>
    public partial class ProcessMapItemTemplate
    {
        #region V3 fields
        private ShapePlaceholder _shapePlaceholder = new ShapePlaceholder();
        private TranslatedNameDictionary<string, string> _nameDictionary = new TranslatedNameDictionary<string, string>();
        private bool _shadow;
        private MindFusion.Drawing.Brush _brush;
        #endregion

        #region V3 properties
        /// <summary>
        /// The MindFusion shape of the symbol (never null; its Shape may be).
        /// </summary>
        [XmlIgnore]
        public ShapePlaceholder ShapePlaceholder
        {
            get { return _shapePlaceholder; }
            set { _shapePlaceholder = value ?? new ShapePlaceholder(); }
        }

        /// <summary>
        /// The template's name by language id.
        /// </summary>
        [XmlIgnore]
        public TranslatedNameDictionary<string, string> NameDictionary
        {
            get { return _nameDictionary; }
            set { _nameDictionary = value ?? new TranslatedNameDictionary<string, string>(); }
        }

        [XmlIgnore]
        public bool Shadow
        {
            get { return _shadow; }
            set { _shadow = value; }
        }

        [XmlIgnore]
        public MindFusion.Drawing.Brush Brush
        {
            get { return _brush; }
            set { _brush = value; }
        }
        #endregion

        #region V3 XML
        private static XmlSerializer _brushSerializer;

        private static XmlSerializer BrushSerializer
        {
            get { return _brushSerializer ?? (_brushSerializer = new XmlSerializer(typeof(BrushTemplate), new XmlRootAttribute("Brush"))); }
        }

        /// <summary>
        /// Writes the V3 members as child elements (called from WriteXml).
        /// </summary>
        private void WriteV3Xml(XmlWriter writer)
        {
            writer.WriteElementString("Shadow", XmlConvert.ToString(_shadow));
            if (_shapePlaceholder.Shape != null)
            {
                writer.WriteStartElement("ShapePlaceholder");
                _shapePlaceholder.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteStartElement("NameDictionary");
            ((IXmlSerializable)_nameDictionary).WriteXml(writer);
            writer.WriteEndElement();
            BrushTemplate brush = BrushTemplate.FromBrush(_brush);
            if (brush != null)
            {
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                namespaces.Add(string.Empty, string.Empty);
                BrushSerializer.Serialize(writer, brush, namespaces);
            }
        }

        /// <summary>
        /// Reads the V3 element the reader is on and returns true, leaving the reader on that
        /// element's end tag (or on the element when it is empty); false for other elements.
        /// </summary>
        private bool ReadV3Element(XmlReader reader)
        {
            string name = reader.LocalName;
            switch (name)
            {
                case "Shadow":
                    _shadow = XmlConvert.ToBoolean(reader.ReadString().Trim());
                    return true;
                case "ShapePlaceholder":
                case "NameDictionary":
                case "Brush":
                    break;
                default:
                    return false;
            }
            using (XmlReader subtree = reader.ReadSubtree())
            {
                subtree.MoveToContent();
                if (name == "ShapePlaceholder")
                {
                    _shapePlaceholder = new ShapePlaceholder();
                    _shapePlaceholder.ReadXml(subtree);
                }
                else if (name == "NameDictionary")
                {
                    _nameDictionary = new TranslatedNameDictionary<string, string>();
                    ((IXmlSerializable)_nameDictionary).ReadXml(subtree);
                }
                else
                {
                    BrushTemplate brush = (BrushTemplate)BrushSerializer.Deserialize(subtree);
                    _brush = brush != null ? brush.CreateBrush() : null;
                }
            }
            return true;
        }
        #endregion
    }
}
