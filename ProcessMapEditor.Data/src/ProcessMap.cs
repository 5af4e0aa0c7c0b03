/*
 * Holds a process map's metadata, items and connector lines, and converts the whole map to and
 * from XML text. LoadFromXml and SaveToXml share one static XmlSerializer that is built on first
 * use. LoadFromXml runs FixChildRelations after deserializing, so each item and line refers back
 * to this map. The list properties create empty lists on first read, so callers and the loops here
 * never get a null collection. CalculateSize scans every item and line to find how far the map
 * reaches from the origin.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace ProcessMapEditor.Data
{
    public class ProcessMap
    {
        /// <summary>
        /// One instance is shared by every ProcessMap. Building an XmlSerializer with attribute
        /// overrides creates a new serialization assembly each time, so it is made once and then
        /// reused.
        /// </summary>
        private static XmlSerializer _serializer;
        private string _owner;
        private int _id = -1; //-1 indicates a new unsaved ProcessMap
        private DateTime _datePublished;
        private string _status;
        private string _distribution;

        private ProcessMapItemList _mapItems;
        private ConnectorLineList _connectorLines;
        /// <summary>
        /// This public field is marked XmlIgnore, so the file name is kept only in memory and never
        /// goes into the map's XML.
        /// </summary>
        [XmlIgnore] public string FileName;

        [XmlIgnore]
        public static XmlSerializer Serializer
        {
            get
            {
                // Built on first read. The override gives ProcessMapItemList a plain
                // XmlRootAttribute, and the serializer for ProcessMap is created with that
                // override applied.
                if (_serializer == null)
                {
                    XmlAttributes attributes = new XmlAttributes();
                    attributes.XmlRoot = new XmlRootAttribute();
                    XmlAttributeOverrides overrides = new XmlAttributeOverrides();
                    overrides.Add(typeof(ProcessMapItemList), attributes);
                    _serializer = new XmlSerializer(typeof(ProcessMap), overrides);
                }
                return _serializer;
            }
        }

        /// <summary>
        /// Owner of this ProcessMap
        /// </summary>
        public string Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Unique Identifier for the ProcessMap.
        /// 
        /// The id will be -1 for a new ProcessMap indicating that this map
        /// is unsaved.
        /// </summary>
        public int Id
        {
            // The property has no setter, so XmlSerializer neither writes the id into the XML nor
            // reads it back.
            get { return _id; }
        }

        public DateTime DatePublished
        {
            get { return _datePublished; }
            set { _datePublished = value; }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }
        public string Distribution
        {
            get { return _distribution; }
            set { _distribution = value; }
        }

        public ProcessMapItemList MapItems
        {
            get
            {
                // Lazy creation means a map whose list was never set, or was set to null, returns
                // a new empty list here instead of null.
                if(_mapItems == null) _mapItems = new ProcessMapItemList();
                return _mapItems;
            }
            set
            {
                _mapItems = value;
            }
        }

        public ConnectorLineList ConnectorLines
        {
            get
            {
                if (_connectorLines == null)
                {
                    _connectorLines = new ConnectorLineList();
                }
                return _connectorLines;
            }
            set
            {
                _connectorLines = value;
            }
        }

        public ProcessMap()
        {
            
        }

        /// <summary>
        /// Call this after the lists are filled or replaced from outside, as LoadFromXml does right
        /// after deserializing. It points every item and every connector line at this map; empty
        /// lists leave nothing to do.
        /// </summary>
        public void FixChildRelations()
        {
            // Make sure that all ProcessMapItems know their ProcessMap
            for (int i = 0; i < MapItems.Count; i++)
            {
                MapItems[i].ProcessMap = this;
            }
            // Make sure that all connector lines know their ProcessMap
            for (int i = 0; i < ConnectorLines.Count; i++)
            {
                ConnectorLines[i].ProcessMap = this;
            }
        }

        /// <summary>
        /// Returns the furthest right and bottom edges reached by any item or line, measured from
        /// the origin, not from the leftmost content. Example: an item at X 10 with Width 50, plus
        /// a line with offset Right 30 at Location X 40, gives width max(60, 70) = 70. With no
        /// content, or content only at negative coordinates, the result is 0 by 0.
        /// </summary>
        public System.Drawing.SizeF CalculateSize()
        {
            float maxWidth = 0;
            float maxHeight = 0;

            foreach (ProcessMapItem item in MapItems)
            {
                maxWidth = Math.Max(maxWidth, item.X + item.Width);
                maxHeight = Math.Max(maxHeight, item.Y + item.Height);
            }
            System.Drawing.RectangleF bounds;
            foreach(ConnectorLine line in ConnectorLines){
                // GetOffsetBounds is relative to the line's own Location, so the bounds are
                // shifted by that Location before their edges are compared.
                bounds = line.GetOffsetBounds();
                bounds.X += line.Location.X;
                bounds.Y += line.Location.Y;
                maxWidth = Math.Max(maxWidth, bounds.Right);
                maxHeight = Math.Max(maxHeight, bounds.Bottom);
            }
            return new System.Drawing.SizeF(maxWidth, maxHeight);
        }

        public static ProcessMap LoadFromXml(string xmlData)
        {
            ProcessMap processMap = null;
            // Null or empty input returns null instead of throwing, so callers must check the
            // result.
            if (xmlData == null || xmlData.Length == 0)
            {
                return null;
            }

            try
            {
                StringReader reader = new StringReader(xmlData);
                processMap = (ProcessMap)ProcessMap.Serializer.Deserialize(reader);
                processMap.FixChildRelations();
            }
            catch (Exception ex)
            {
                // Any failure from the serializer or from FixChildRelations is rethrown as
                // ProcessMapException, keeping the original message and the inner exception.
                throw new ProcessMapException("Error deserializing ProcessMap from xml. " + ex.Message, ex);
            }
            return processMap;
        }

        public string SaveToXml()
        {
            StringWriter writer = null;
            try
            {
                writer = new StringWriter();
                ProcessMap.Serializer.Serialize(writer, this);
                // The text is read before the finally block closes the writer. Serializer failures
                // reach the caller as ProcessMapException.
                return writer.ToString();
            }
            catch (Exception ex)
            {
                throw new ProcessMapException("Error serializing ProcessMap to xml. " + ex.Message, ex);
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }
    }
}
