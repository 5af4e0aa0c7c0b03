using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Se.AlteTec.Xml.Serialization;

namespace Se.AlteTec.Collections.Generic
{
    /// <summary>
    /// A dictionary that XmlSerializer can write and read (it can't handle IDictionary itself):
    /// one item element per entry, holding a key and a value element.
    /// </summary>
    public class XmlSerializableDictionary<K, V> : Dictionary<K, V>, IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty)
            {
                return;
            }
            while (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "item")
            {
                reader.ReadStartElement("item");
                K key = (K)XmlSerializerUtil.RetrieveItem(reader, typeof(K), "key");
                // A null value was written as no value element.
                V value = (V)XmlSerializerUtil.RetrieveItem(reader, typeof(V), "value");
                reader.ReadEndElement();
                this[key] = value;
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (KeyValuePair<K, V> entry in this)
            {
                writer.WriteStartElement("item");
                XmlSerializerUtil.WriteItem(writer, entry.Key, "key");
                XmlSerializerUtil.WriteItem(writer, entry.Value, "value");
                writer.WriteEndElement();
            }
        }
    }
}
