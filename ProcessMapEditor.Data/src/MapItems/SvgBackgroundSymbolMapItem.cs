/*
 * Map item for a background SVG symbol that can carry a link to a page and shows that page's name.
 * The name is looked up from DataFactory by the link's PageID only when PageLinkName is read, and
 * then cached in _name. Setting PageLink clears the cache, so the next read looks the name up
 * again for the new link.
 */
using System;
using System.Xml.Serialization;

namespace ProcessMapEditor.Data.MapItems
{
    public class SvgBackgroundSymbolMapItem : SvgSymbolMapItem
    {
        private DocumentLink _pagelink;
        private string _name;
        public DocumentLink PageLink
        {
            get { return _pagelink; }
            set
            {
                _pagelink = value;
                _name = null;
            }
        }

        [XmlIgnore]
        public string PageLinkName
        {
            get
            {
                // With no PageLink the cache stays null and null is returned. A lookup that finds
                // no name stores the placeholder instead, so the lookup is not repeated until
                // PageLink is set again.
                if (_name == null && PageLink != null)
                {
                    _name = DataFactory.Instance.GetPageName(PageLink.PageID);
                    if (_name == null)
                    {
                        _name = "[No PageName set]";
                    }
                }
                return _name;
            }
        }

        [Obsolete("This constructor is only used by serialization", false)]
        public SvgBackgroundSymbolMapItem() {
        }
        public SvgBackgroundSymbolMapItem(ProcessMap map, Data.Templates.SvgBackgroundSymbolTemplate template)
            : base(map, template)
        {
        }
    }
}
