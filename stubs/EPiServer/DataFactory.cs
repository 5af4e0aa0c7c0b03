// Stand-in for EPiServer CMS 5: reads, saves, publishes and deletes pages of the page store and raises the page events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using EPiServer.Core;
using EPiServer.Security;

namespace EPiServer
{
    public delegate void PageEventHandler(object sender, PageEventArgs e);

    public class PageEventArgs : EventArgs
    {
        private readonly PageReference _pageLink;
        private readonly PageData _page;

        public PageEventArgs(PageReference pageLink, PageData page)
        {
            _pageLink = pageLink;
            _page = page;
        }

        public PageReference PageLink
        {
            get { return _pageLink; }
        }

        /// <summary>
        /// Null for DeletingPage, which only names the page.
        /// </summary>
        public PageData Page
        {
            get { return _page; }
        }
    }

    public enum SaveAction
    {
        Save,
        Publish
    }

    public class DataFactory
    {
        /// <summary>
        /// The page store file, relative to the site root.
        /// </summary>
        public const string PageStorePath = "~/App_Data/Pages.xml";

        private static readonly DataFactory _instance = new DataFactory();
        private readonly object _lock = new object();
        private PageStore _store;

        public event PageEventHandler PublishedPage;
        public event PageEventHandler DeletingPage;
        public event PageEventHandler SavedPage;

        public static DataFactory Instance
        {
            get { return _instance; }
        }

        private PageStore Store
        {
            get
            {
                lock (_lock)
                {
                    if (_store == null)
                    {
                        _store = PageStore.Load(HostingEnvironment.MapPath(PageStorePath));
                    }
                    return _store;
                }
            }
        }

        /// <summary>
        /// The languages of the store, the master language first.
        /// </summary>
        internal IList<string> Languages
        {
            get
            {
                lock (_lock)
                {
                    return Store.Languages.ToArray();
                }
            }
        }

        /// <summary>
        /// The language the request asks for with epslanguage, else the master language.
        /// </summary>
        private string RequestLanguage
        {
            get
            {
                HttpContext context = HttpContext.Current;
                string language = context == null ? null : context.Request.QueryString["epslanguage"];
                return string.IsNullOrEmpty(language) ? Store.MasterLanguage : language;
            }
        }

        /// <summary>
        /// The version in the request's language, else in the master language.
        /// </summary>
        public PageData GetPage(PageReference pageLink)
        {
            lock (_lock)
            {
                PageStore.PageRecord record = Store.Find(pageLink, RequestLanguage) ?? Store.Find(pageLink, Store.MasterLanguage);
                if (record == null)
                {
                    throw new PageNotFoundException(pageLink);
                }
                return Store.CreatePageData(record);
            }
        }

        /// <summary>
        /// The stand-in checks no access rights.
        /// </summary>
        public PageData GetPage(PageReference pageLink, AccessLevel access)
        {
            return GetPage(pageLink);
        }

        /// <summary>
        /// Throws PageNotFoundException when the page has no version in that language.
        /// </summary>
        public PageData GetPage(PageReference pageLink, LanguageSelector selector)
        {
            lock (_lock)
            {
                PageStore.PageRecord record = Store.Find(pageLink, selector.LanguageBranch);
                if (record == null)
                {
                    throw new PageNotFoundException(pageLink);
                }
                return Store.CreatePageData(record);
            }
        }

        public PageDataCollection GetChildren(PageReference pageLink)
        {
            PageDataCollection children = new PageDataCollection();
            List<int> ids;
            lock (_lock)
            {
                ids = Store.ChildIDs(pageLink.ID).ToList();
            }
            foreach (int id in ids)
            {
                children.Add(GetPage(new PageReference(id)));
            }
            return children;
        }

        /// <summary>
        /// The pages below the start page whose properties match every criterion.
        /// </summary>
        public PageDataCollection FindPagesWithCriteria(PageReference pageLink, PropertyCriteriaCollection criterias)
        {
            PageDataCollection found = new PageDataCollection();
            foreach (PageData page in GetChildren(pageLink))
            {
                if (criterias.All(c => c.IsMatch(page)))
                {
                    found.Add(page);
                }
                foreach (PageData below in FindPagesWithCriteria(page.PageLink, criterias))
                {
                    found.Add(below);
                }
            }
            return found;
        }

        /// <summary>
        /// Save stores the page's property values as the work version it is (a published version
        /// gets a new work version) and raises SavedPage; Publish stores them as the published
        /// version of its language and raises PublishedPage.
        /// </summary>
        public PageReference Save(PageData page, SaveAction action)
        {
            PageReference saved;
            lock (_lock)
            {
                PageStore.PageRecord source = Store.Find(page.PageLink, page.LanguageBranch);
                if (source == null)
                {
                    throw new PageNotFoundException(page.PageLink);
                }
                PageStore.PageRecord target = action == SaveAction.Publish
                    ? Store.Find(new PageReference(page.PageLink.ID), page.LanguageBranch)
                    : (page.PageLink.WorkID != 0 ? source : null);
                if (target == null)
                {
                    target = new PageStore.PageRecord();
                    target.ID = source.ID;
                    target.ParentID = source.ParentID;
                    target.PageTypeID = source.PageTypeID;
                    target.FolderID = source.FolderID;
                    target.Language = page.LanguageBranch;
                    target.WorkID = action == SaveAction.Publish ? 0 : Store.Pages.Where(p => p.ID == source.ID).Max(p => p.WorkID) + 1;
                    Store.Pages.Add(target);
                }
                target.Name = (string)page["PageName"];
                target.ChangedBy = PrincipalInfo.Current.Name;
                target.Published = action == SaveAction.Publish;
                foreach (KeyValuePair<string, string> definition in Store.PageTypes[source.PageTypeID].Properties)
                {
                    PropertyData property = page.Property[definition.Key];
                    target.Values[definition.Key] = property == null ? null : property.ToString();
                }
                saved = new PageReference(target.ID, target.WorkID);
            }
            PageEventHandler handler = action == SaveAction.Publish ? PublishedPage : SavedPage;
            if (handler != null)
            {
                handler(this, new PageEventArgs(saved, GetPage(saved, new LanguageSelector(page.LanguageBranch))));
            }
            return saved;
        }

        /// <summary>
        /// Raises DeletingPage while the page is still there, then removes it with all its
        /// versions and all pages below it.
        /// </summary>
        public void Delete(PageReference pageLink)
        {
            if (DeletingPage != null)
            {
                DeletingPage(this, new PageEventArgs(pageLink, null));
            }
            lock (_lock)
            {
                Remove(pageLink.ID);
            }
        }

        private void Remove(int id)
        {
            foreach (int child in Store.ChildIDs(id))
            {
                Remove(child);
            }
            Store.Pages.RemoveAll(p => p.ID == id);
        }
    }
}
