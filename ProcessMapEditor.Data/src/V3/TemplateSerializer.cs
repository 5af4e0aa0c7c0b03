/*
 * Writes a ProcessMapItemTemplate to a file with XmlSerializer and reads one back from a file.
 * Each method opens the file and closes it when done.
 */
using System.IO;
using System.Xml.Serialization;

namespace ProcessMapEditor.Data.V3
{
    /// <summary>
    /// Handles serialization
    /// </summary>
    public class TemplateSerializer
    {
        public static void SerializeTemplate(string filename, ProcessMapItemTemplate template)
        {
            var XmlserializerProcessMapItem = new XmlSerializer(typeof(ProcessMapItemTemplate));
            var ns = new XmlSerializerNamespaces();
            // Declares the xsi prefix for the root element of the written file.
            ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            // File.Create replaces any existing file at the path.
            using (var FileStreamProcessMapItem = File.Create(filename))
            {
                XmlserializerProcessMapItem.Serialize(FileStreamProcessMapItem, template,ns);
            }
        }

        public static ProcessMapItemTemplate DeSerializeTemplate(string filename)
        {
            using (var FileStreamProcessMapItem = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                var XmlserializerProcessMapItem = new XmlSerializer(typeof(ProcessMapItemTemplate));
                // Exceptions from opening or deserializing reach the caller unwrapped.
                var output = (ProcessMapItemTemplate) XmlserializerProcessMapItem.Deserialize(FileStreamProcessMapItem);

                return output;
            }
        }

    }
}
