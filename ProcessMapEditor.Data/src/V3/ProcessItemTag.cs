using System.Xml.Serialization;


namespace ProcessMapEditor.Data.V3
{
    /// <summary>
    /// Marker instances are recognised by their negative TemplateId values, which sit outside the
    /// range of ids handed out from 1 upward.
    /// </summary>
    public class ProcessItemTag
    {
        /// <summary>
        /// Tag used to identify a group in the ProcessMapItem.
        /// </summary>
        public static readonly ProcessItem GroupTag = new ProcessItem { TemplateId = -97 };

        /// <summary>
        /// Tag used to identify Link to a group in the ProcessMapItem.
        /// </summary>
        public static readonly ProcessItem GroupLinkTag = new ProcessItem { TemplateId = -98 };
    }//eof class
}//eof namespace
