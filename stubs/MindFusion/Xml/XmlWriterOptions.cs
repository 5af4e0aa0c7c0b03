// Stand-in for the MindFusion diagram component (old FlowChart API): what the XML writer puts in the document.
namespace MindFusion.Diagramming.Xml {
    public class XmlWriterOptions {
        public XmlWriterOptions() {
            WriteImages = true;
            WriteXMLDecl = true;
        }

        /// <summary>Writes box images as base64 PNG.</summary>
        public bool WriteImages { get; set; }

        /// <summary>Starts the output with an XML declaration.</summary>
        public bool WriteXMLDecl { get; set; }

        /// <summary>Stored only: tags are always written as the text the SerializeTag handler gives (else Tag.ToString()).</summary>
        public bool CustomTagSerialization { get; set; }
    }
}
