using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ProcessMapEditor.Data.V3
{
    /// <summary>
    /// Model used for performance reason. Contains the essential property for the <see cref="ProcessMap"/> such as links from each
    /// shape.
    /// </summary>
    public class ProcessMapProperties
    {
        private List<ProcessItemProperties> _items;

        /// <summary>
        /// Collection containing a <see cref="ProcessItemProperties"/> for each shape on the <see cref="ProcessMap"/>
        /// </summary>
        public List<ProcessItemProperties> Items
        {
            get
            {
                return _items ?? (_items = new List<ProcessItemProperties>());
            }

            set
            {
                _items = value;
            }
        }

        /// <summary>
        /// Returns the <see cref="ProcessItemProperties"/> corresponsding to the specified ID.
        /// </summary>
        /// <param name="id">ID of the <see cref="ProcessItemProperties"/> to retrive.</param>
        public ProcessItemProperties this[int id]
        {
            get
            {
                // Returns the first item with the matching id, or null when none matches.
                return Items.Find(x => x.Id == id);
            }
        }

        /// <summary>
        /// Loads a <see cref="ProcessMapProperties"/> object from the specified XML.
        /// </summary>
        /// <param name="xml">XML containing properties for the <see cref="ProcessMap"/></param>
        public static ProcessMapProperties LoadProcessMapProperties(string xml)
        {
            var output = new ProcessMapProperties();

            // Null or empty XML gives an empty object, not null.
            if (string.IsNullOrEmpty(xml))
            {
                return output;
            }

            var doc = new XmlDocument();
            // No resolver, so DTDs and external entities in the stored diagram are not loaded.
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            var nodes = doc.SelectNodes("/Diagram/Nodes/Node");
            if (nodes == null)
            {
                // Kept as a distinct result from an empty object; callers must handle null here as
                // well as an empty Items list.
                return null;
            }

            // Created once outside the loop because constructing an XmlSerializer is costly.
            var ser = new XmlSerializer(typeof(ProcessItemLink));
            
            foreach (XmlNode node in nodes)
            {
                var idAttribute = node.Attributes["Id"];
                int id;
                // Nodes with a missing or non-integer Id are skipped silently, along with their
                // links.
                if (idAttribute != null && Int32.TryParse(idAttribute.Value, out id))
                {
                    var item = new ProcessItemProperties { Id = id };

                    output.Items.Add(item);

                    var linkNodes = node.SelectNodes("Tag/ProcessItem/Links/ProcessItemLink");
                    if (linkNodes != null)
                    {
                        // Add all links
                        foreach (XmlNode linkNode in linkNodes)
                        {
                            // Each link element is parsed on its own as an XML fragment, so it
                            // must deserialize without context from the surrounding document.
                            using (var reader = new XmlTextReader(linkNode.OuterXml, XmlNodeType.Element, null))
                            {
                                // A failed cast adds null to Links rather than skipping the entry.
                                var link = ser.Deserialize(reader) as ProcessItemLink;
                                
                                item.Links.Add(link);
                            }
                        }
                    }
                }
            }

            return output;
        }

        private static string GetSubNodeValue(XmlNode node, string subNode)
        {
            var subNodeResult = node.SelectSingleNode(subNode);
            if (subNodeResult != null && subNodeResult.InnerText != null)
            {
                return subNodeResult.InnerText;
            }

            return string.Empty;
        }
    }
}
