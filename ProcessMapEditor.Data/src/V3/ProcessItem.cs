using System.Collections.Generic;
using System.Xml.Serialization;
using Se.AlteTec;

namespace ProcessMapEditor.Data.V3
{
    /// <summary>
    /// The tag of a symbol on a V3 map: its template and its links. Stored with XmlSerializer as
    /// the element ProcessItem in the node's Tag.
    /// </summary>
    public class ProcessItem
    {
        #region Fields
        private List<ProcessItemLink> _links;
        private ProcessMapItemTemplate _processMapTemplate;
        #endregion

        #region Public Properties

        public int TemplateId { get; set; }

        public List<ProcessItemLink> Links
        {
            get { return _links ?? (_links = new List<ProcessItemLink>()); }
            set { _links = value; }
        }

        /// <summary>
        /// The template of TemplateId. Unless set, it is fetched from the data service of the
        /// current <see cref="Context{IDataService}"/>; null when no service is in context.
        /// </summary>
        [XmlIgnore]
        public ProcessMapItemTemplate ProcessMapTemplate
        {
            get
            {
                if ((_processMapTemplate == null || _processMapTemplate.Id != TemplateId) &&
                    Context<IDataService>.CurrentContext != null)
                {
                    _processMapTemplate = Context<IDataService>.CurrentInstance.GetTemplate(TemplateId);
                }
                return _processMapTemplate;
            }
            set
            {
                _processMapTemplate = value;
                if (value != null)
                {
                    TemplateId = value.Id;
                }
            }
        }

        #endregion
    }
}
