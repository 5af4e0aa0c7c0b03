using System.Xml;
using System.Xml.Serialization;
using MindFusion.Diagramming;

namespace ProcessMapEditor.Data.V3
{
    /// <summary>
    /// A V3 map: a MindFusion Diagram saved as Diagram XML, whose symbols carry a
    /// <see cref="ProcessItem"/> as tag, stored in the item's Tag element as
    /// &lt;Tag&gt;&lt;ProcessItem&gt;...&lt;/ProcessItem&gt;&lt;/Tag&gt;.
    /// </summary>
    public class ProcessMap
    {
        #region Fields
        private static readonly XmlSerializer ProcessItemSerializer = new XmlSerializer(typeof(ProcessItem));
        private readonly Diagram _diagram;
        #endregion

        #region Constructors

        public ProcessMap(Diagram diagram)
        {
            _diagram = diagram;
        }

        #endregion

        #region Public Properties

        public Diagram Diagram
        {
            get { return _diagram; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Replaces the content of the diagram with the map in <paramref name="xml"/>; every item
        /// whose Tag holds a ProcessItem element gets that ProcessItem as its tag.
        /// </summary>
        public void LoadMap(string xml)
        {
            _diagram.DeserializeTag += Diagram_DeserializeTag;
            try
            {
                _diagram.LoadFromString(xml);
            }
            finally
            {
                _diagram.DeserializeTag -= Diagram_DeserializeTag;
            }
        }

        #endregion

        #region Private Methods

        private static void Diagram_DeserializeTag(object sender, SerializeTagEventArgs e)
        {
            XmlElement processItem = e.Representation["ProcessItem"];
            if (processItem != null)
            {
                using (XmlReader reader = new XmlNodeReader(processItem))
                {
                    e.Tag = ProcessItemSerializer.Deserialize(reader);
                }
                e.Handled = true;
            }
        }

        #endregion
    }
}
