/*
 * Holds one node of a tree of content links: id, URL, title, language and type strings, a
 * string-to-string information map and child links of the same class.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Se.AlteTec.Collections.Generic;

namespace ProcessMapEditor.Data
{
    public class ContentLink
    {
        public string Id { get; set; }

        public string Url { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Children nest recursively; HasChildren is a separate settable flag, not computed from
        /// this list.
        /// </summary>
        public List<ContentLink> Children { get; set; }
                
        public XmlSerializableDictionary<string, string> Information { get; set; }

        // Indicates whether this ContentLink has child links.
        public bool HasChildren { get; set; }

        //Type of the content link.
        public string Type { get; set; }

        public string Language { get; set; }
    }
}
