/*
 * Wraps a diagramming Shape so that XmlSerializer can carry it, using the shape's own XML
 * persistence instead of member-by-member serialization. WriteXml saves the shape into a
 * standalone Shape element and writes that element raw. ReadXml reads the whole element back into
 * a newly built Shape.
 */
using System.Drawing.Drawing2D;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using MindFusion.Diagramming;

namespace ProcessMapEditor.Data.V3
{
    /// <summary>
    /// A proxy object for shapes. Used for serialization
    /// </summary>
    public class ShapePlaceholder : IXmlSerializable
    {
        private Shape _shape;

        /// <summary>
        /// Shape
        /// </summary>
        [System.CLSCompliant(false)]
        public Shape Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        #region IXmlSerializable Members

        /// <summary>
        /// Valid schema for XmlReader/Writer
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Deserializes shape object
        /// </summary>
        /// <param name="reader">XmlReader object</param>
        public void ReadXml(XmlReader reader)
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;

            // Starts from a minimal one-line shape, and LoadFromXml then reads the stored data
            // into it.
            _shape = new Shape(new ElementTemplate[] { new LineTemplate(0, 0, 1, 1) }, FillMode.Winding);

            string xmlText = reader.ReadOuterXml();

            // Strips this default namespace declaration from the text before it is parsed, so the
            // loaded elements carry no namespace.
            if (xmlText.Contains("xmlns=\"http://vendor.example/ProcessMap/v3/ProcessMapService/\""))
            {
                xmlText = xmlText.Replace("xmlns=\"http://vendor.example/ProcessMap/v3/ProcessMapService/\"", "");
            }

            doc.InnerXml = xmlText;

            // Only the first Shape element in the fragment is loaded.
            var shapeNode = doc.GetElementsByTagName("Shape")[0] as XmlElement;

            // LoadFromXml needs a persist context, so one is built around a throwaway Diagram and
            // this document.
            Diagram dummy = new Diagram();
            XmlPersistContext context = new XmlPersistContext(dummy, doc);

            _shape.LoadFromXml(shapeNode, context);
        }

        /// <summary>
        /// Serializes shape object
        /// </summary>
        /// <param name="writer">XmlWriter</param>
        public void WriteXml(XmlWriter writer)
        {
            var document = new XmlDocument();
            XmlElement shapeNode = document.CreateElement("Shape");
            // The save context is given no diagram, unlike the one built in ReadXml.
            _shape.SaveToXml(shapeNode, new XmlPersistContext(null, document));

            var shapeData = shapeNode.OuterXml;
            // WriteRaw emits the markup unescaped, so it nests as child XML inside the element the
            // serializer opened for this object.
            writer.WriteRaw(shapeData);
        }

        #endregion
    }
}
