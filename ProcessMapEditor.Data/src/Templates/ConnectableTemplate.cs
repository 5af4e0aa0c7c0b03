/*
 * Template whose symbols have connectors, each with an id, a position and a direction. WriteXml
 * writes the base template first and then a Connectors element with one ProcessMapItemConnector
 * per connector. Reading needs no override, because the base Read builds the connector list from
 * those elements.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.ComponentModel;

namespace ProcessMapEditor.Data.Templates
{
    public class ConnectableTemplate : ProcessMapItemTemplate, IXmlSerializable
    {
        #region fields
        private ProcessMapItemConnectorList _connectors;
        #endregion

        #region properties
        [Category("Data")]
        public ProcessMapItemConnectorList Connectors
        {
            // Created empty on first read, so code reading through the property never sees null.
            // Setting null makes the next read create a fresh empty list.
            get
            {
                if (_connectors == null)
                {
                    _connectors = new ProcessMapItemConnectorList();
                }
                return _connectors;
            }
            set { _connectors = value; }
        }
        #endregion

        #region constructor
        [Obsolete("This constructor is only used by serialization")]
        public ConnectableTemplate() {}
        #endregion

        #region IXmlSerializable Members
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// IXmlSerializable is implemented again here so that XmlSerializer reaches this class's
        /// WriteXml, which hides the base one with new rather than overriding it.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            ReadXml(reader);
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }
        protected new void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            // The Connectors element is written even when the list is empty; Read then creates an
            // empty list.
            writer.WriteStartElement("Connectors");
            foreach (ProcessMapItemConnector con in Connectors)
            {
                writer.WriteStartElement("ProcessMapItemConnector");
                writer.WriteAttributeString("connectorId", con.Id.ToString());
                // Coordinates use the current culture's format, which getFloatAttribute reads
                // whichever separator it has.
                writer.WriteAttributeString("x", con.X.ToString());
                writer.WriteAttributeString("y", con.Y.ToString());
                // The enum name is written, and Read matches it after upper-casing.
                writer.WriteAttributeString("connectorType", con.ConnectorType.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
