using System.Collections.Generic;

namespace ProcessMapEditor.Data.V3
{
    /// <summary>
    /// The links of one node of a map, found by the node's Id (see <see cref="ProcessMapProperties"/>).
    /// </summary>
    public class ProcessItemProperties
    {
        private List<ProcessItemLink> _links;

        public int Id { get; set; }

        public List<ProcessItemLink> Links
        {
            get { return _links ?? (_links = new List<ProcessItemLink>()); }
            set { _links = value; }
        }
    }
}
