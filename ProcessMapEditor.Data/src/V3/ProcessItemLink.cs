using System.Collections.Generic;

namespace ProcessMapEditor.Data.V3
{
    /// <summary>
    /// A link of a symbol on a V3 map. Stored with XmlSerializer as the element ProcessItemLink
    /// inside the symbol's Tag/ProcessItem/Links (read back one by one by ProcessMapProperties).
    /// </summary>
    public class ProcessItemLink
    {
        #region Fields
        private DocumentTypes _type = DocumentTypes.None;
        private List<string> _properties;
        #endregion

        #region Public Properties

        /// <summary>
        /// Text shown for the link.
        /// </summary>
        public string Text { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// Frame the link opens in, e.g. "_blank".
        /// </summary>
        public string Target { get; set; }

        /// <summary>
        /// Extra data of the link; a Custom link holds "Custom:&lt;pluginName&gt;".
        /// </summary>
        public string Argument { get; set; }

        public DocumentTypes Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Names of the link properties (EditorConfiguration.LinkProperties) set on this link.
        /// </summary>
        public List<string> Properties
        {
            get { return _properties ?? (_properties = new List<string>()); }
            set { _properties = value; }
        }

        #endregion
    }
}
