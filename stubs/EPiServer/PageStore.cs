// Stand-in for EPiServer CMS 5: the page store, read once from the site's App_Data/Pages.xml and kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Xml;
using EPiServer.Core;

namespace EPiServer
{
    /// <summary>
    /// Pages.xml holds the languages (the first is the master language), the page types with their
    /// property definitions, and the pages; each page has one version element per language, and
    /// work versions (work="n", not published) beside the published ones (work="0").
    /// </summary>
    internal class PageStore
    {
        internal class PageTypeRecord
        {
            public int ID;
            public string FileName;
            public List<KeyValuePair<string, string>> Properties = new List<KeyValuePair<string, string>>();
        }

        internal class PageRecord
        {
            public int ID;
            public int ParentID;
            public int PageTypeID;
            public string FolderID;
            public int WorkID;
            public string Language;
            public string Name;
            public string ChangedBy;
            public bool Published;
            public Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        public readonly List<string> Languages = new List<string>();
        public readonly Dictionary<int, PageTypeRecord> PageTypes = new Dictionary<int, PageTypeRecord>();
        public readonly List<PageRecord> Pages = new List<PageRecord>();

        public static PageStore Load(string path)
        {
            PageStore store = new PageStore();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            foreach (XmlElement language in doc.SelectNodes("/pageStore/languages/language"))
            {
                store.Languages.Add(language.GetAttribute("id"));
            }
            foreach (XmlElement type in doc.SelectNodes("/pageStore/pageTypes/pageType"))
            {
                PageTypeRecord record = new PageTypeRecord();
                record.ID = int.Parse(type.GetAttribute("id"));
                record.FileName = type.GetAttribute("file");
                foreach (XmlElement property in type.SelectNodes("property"))
                {
                    record.Properties.Add(new KeyValuePair<string, string>(property.GetAttribute("name"), property.GetAttribute("type")));
                }
                store.PageTypes.Add(record.ID, record);
            }
            foreach (XmlElement page in doc.SelectNodes("/pageStore/pages/page"))
            {
                foreach (XmlElement version in page.SelectNodes("version"))
                {
                    PageRecord record = new PageRecord();
                    record.ID = int.Parse(page.GetAttribute("id"));
                    record.ParentID = page.HasAttribute("parent") ? int.Parse(page.GetAttribute("parent")) : 0;
                    record.PageTypeID = int.Parse(page.GetAttribute("type"));
                    record.FolderID = page.GetAttribute("folder");
                    record.WorkID = version.HasAttribute("work") ? int.Parse(version.GetAttribute("work")) : 0;
                    record.Language = version.GetAttribute("language");
                    record.Name = version.GetAttribute("name");
                    record.ChangedBy = version.HasAttribute("changedBy") ? version.GetAttribute("changedBy") : null;
                    record.Published = version.GetAttribute("published") == "true";
                    foreach (XmlElement value in version.SelectNodes("value"))
                    {
                        record.Values[value.GetAttribute("name")] = value.InnerText;
                    }
                    store.Pages.Add(record);
                }
            }
            return store;
        }

        public string MasterLanguage
        {
            get { return Languages.Count > 0 ? Languages[0] : ""; }
        }

        /// <summary>
        /// The version of the page link in the given language; a work version is found by its work
        /// id alone when it has no version in that language.
        /// </summary>
        public PageRecord Find(PageReference pageLink, string language)
        {
            List<PageRecord> versions = Pages.FindAll(p => p.ID == pageLink.ID && p.WorkID == pageLink.WorkID);
            PageRecord record = versions.Find(p => p.Language == language);
            if (record == null && pageLink.WorkID != 0)
            {
                record = versions.FirstOrDefault();
            }
            return record;
        }

        public IEnumerable<int> ChildIDs(int parentId)
        {
            return Pages.Where(p => p.ParentID == parentId && p.ID != parentId).Select(p => p.ID).Distinct().ToList();
        }

        /// <summary>
        /// A page of the store as the callers see it: built-in properties first, then the
        /// properties of its page type, each made of the type named in Pages.xml and given all the
        /// page's properties through InitializeData.
        /// </summary>
        public PageData CreatePageData(PageRecord record)
        {
            PageData page = new PageData();
            page.PageLink = new PageReference(record.ID, record.WorkID);
            page.PageName = record.Name;
            page.LanguageBranch = record.Language;
            page.IsMasterLanguageBranch = record.Language == MasterLanguage;
            page.ChangedBy = record.ChangedBy;
            page.Published = record.Published;

            PageTypeRecord type = PageTypes[record.PageTypeID];
            page.LinkURL = VirtualPathUtility.ToAbsolute(type.FileName) + "?id=" + record.ID + "&epslanguage=" + record.Language;

            Add(page, "PageLink", typeof(PropertyPageReference), page.PageLink.ToString());
            Add(page, "PageParentLink", typeof(PropertyPageReference), record.ParentID.ToString());
            Add(page, "PageTypeID", typeof(PropertyNumber), record.PageTypeID.ToString());
            Add(page, "PageFolderID", typeof(PropertyNumber), record.FolderID);
            Add(page, "PageName", typeof(PropertyLongString), record.Name);
            Add(page, "PageShortcutType", typeof(PropertyNumber), ((int)PageShortcutType.Normal).ToString());
            foreach (KeyValuePair<string, string> definition in type.Properties)
            {
                string text;
                record.Values.TryGetValue(definition.Key, out text);
                Add(page, definition.Key, GetPropertyType(definition.Value), text);
            }
            foreach (PropertyData property in page.Property)
            {
                property.InitializeData(page.Property);
            }
            return page;
        }

        private static void Add(PageData page, string name, Type type, string text)
        {
            PropertyData property = (PropertyData)Activator.CreateInstance(type);
            property.Name = name;
            property.ParseText(text);
            page.Property.Add(property);
        }

        /// <summary>
        /// A short name such as "LongString" names a property type of this assembly; any other
        /// name is an assembly-qualified type name from the site's bin.
        /// </summary>
        private static Type GetPropertyType(string name)
        {
            if (name.IndexOf('.') < 0)
            {
                return typeof(PropertyData).Assembly.GetType("EPiServer.Core.Property" + name, true);
            }
            return Type.GetType(name, true);
        }
    }
}
