using System;
using System.Xml;
using System.Xml.Serialization;

namespace Se.AlteTec.Xml.Serialization
{
    /// <summary>
    /// Helpers for IXmlSerializable implementations that read and write their children with
    /// XmlSerializer, each child under an element name of its own.
    /// </summary>
    public class XmlSerializerUtil
    {
        private XmlSerializerUtil()
        {
        }

        /// <summary>
        /// Moves the reader forward to the next element; false at the end of the input.
        /// </summary>
        public static bool ReadToNextElement(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element) return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the element <paramref name="elementName"/> at the reader's position as
        /// <paramref name="type"/> and moves past it. When the reader is on another element (or an
        /// end tag) nothing is read and null is returned.
        /// </summary>
        public static object RetrieveItem(XmlReader reader, Type type, string elementName)
        {
            if (reader.MoveToContent() != XmlNodeType.Element || reader.LocalName != elementName)
            {
                return null;
            }
            XmlSerializer serializer = new XmlSerializer(type, new XmlRootAttribute(elementName));
            return serializer.Deserialize(reader);
        }

        /// <summary>
        /// Writes the item as the element <paramref name="elementName"/>; nothing for null.
        /// </summary>
        public static void WriteItem(XmlWriter writer, object item, string elementName)
        {
            if (item == null) return;

            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            XmlSerializer serializer = new XmlSerializer(item.GetType(), new XmlRootAttribute(elementName));
            serializer.Serialize(writer, item, namespaces);
        }
    }
}
