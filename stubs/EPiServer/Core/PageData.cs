// Stand-in for EPiServer CMS 5: one language version (published or work version) of a page from the page store.
using System;
using System.Collections;
using System.Collections.Generic;

namespace EPiServer.Core
{
    [Serializable]
    public class PageData
    {
        private readonly PropertyDataCollection _property = new PropertyDataCollection();

        public PageReference PageLink { get; internal set; }

        public string PageName { get; internal set; }

        public string LanguageBranch { get; internal set; }

        public string LanguageID
        {
            get { return LanguageBranch; }
        }

        public bool IsMasterLanguageBranch { get; internal set; }

        /// <summary>
        /// The page's template with the page and its language in the query, such as
        /// "/Templates/ProcessMapPage.aspx?id=12&amp;epslanguage=en".
        /// </summary>
        public string LinkURL { get; internal set; }

        public string ChangedBy { get; internal set; }

        internal bool Published { get; set; }

        public PropertyDataCollection Property
        {
            get { return _property; }
        }

        /// <summary>
        /// The value of the named property, null when the page has none.
        /// </summary>
        public object this[string name]
        {
            get
            {
                PropertyData property = _property[name];
                return property == null ? null : property.Value;
            }
        }

        public bool CheckPublishedStatus(PagePublishedStatus status)
        {
            return Published && PageLink.WorkID == 0;
        }
    }

    [Serializable]
    public class PageDataCollection : IEnumerable
    {
        private readonly List<PageData> _list = new List<PageData>();

        public int Count
        {
            get { return _list.Count; }
        }

        public PageData this[int index]
        {
            get { return _list[index]; }
        }

        public void Add(PageData page)
        {
            _list.Add(page);
        }

        public bool Exists(PageReference pageLink)
        {
            return _list.Exists(p => p.PageLink == pageLink);
        }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }

    /// <summary>
    /// Asks the page store for one language version of a page.
    /// </summary>
    public class LanguageSelector
    {
        private readonly string _languageBranch;

        public LanguageSelector(string languageBranch)
        {
            _languageBranch = languageBranch;
        }

        public string LanguageBranch
        {
            get { return _languageBranch; }
        }
    }

    public class PageNotFoundException : ApplicationException
    {
        public PageNotFoundException(PageReference pageLink)
            : base("No page " + pageLink + " in the page store.")
        {
        }
    }
}
