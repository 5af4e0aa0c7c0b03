// Stand-in for EPiServer CMS 5: a link to a page, or to one work version of it ("12" or "12_5").
using System;
using System.Web;

namespace EPiServer.Core
{
    [Serializable]
    public class PageReference
    {
        public static readonly PageReference EmptyReference = new PageReference();

        private readonly int _id;
        private readonly int _workId;

        public PageReference() : this(0, 0)
        {
        }

        public PageReference(int id) : this(id, 0)
        {
        }

        public PageReference(int id, int workId)
        {
            _id = id;
            _workId = workId;
        }

        public int ID
        {
            get { return _id; }
        }

        /// <summary>
        /// 0 for the published version.
        /// </summary>
        public int WorkID
        {
            get { return _workId; }
        }

        public static bool IsNullOrEmpty(PageReference pageLink)
        {
            return pageLink == null || pageLink.ID == 0;
        }

        /// <summary>
        /// "12" or "12_5"; EmptyReference for a text that is no page link.
        /// </summary>
        public static PageReference Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return EmptyReference;
            }
            string[] parts = text.Split('_');
            int id;
            int workId = 0;
            if (parts.Length > 2 || !int.TryParse(parts[0], out id) || (parts.Length == 2 && !int.TryParse(parts[1], out workId)))
            {
                return EmptyReference;
            }
            return new PageReference(id, workId);
        }

        /// <summary>
        /// The page that a link into the site names with its id query value, such as
        /// "/Templates/ProcessMapPage.aspx?id=12"; EmptyReference for any other link.
        /// </summary>
        public static PageReference ParseUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return EmptyReference;
            }
            int query = url.IndexOf('?');
            if (query < 0)
            {
                return EmptyReference;
            }
            return Parse(HttpUtility.ParseQueryString(url.Substring(query + 1))["id"]);
        }

        public override string ToString()
        {
            return _workId == 0 ? _id.ToString() : _id + "_" + _workId;
        }

        public override bool Equals(object obj)
        {
            PageReference other = obj as PageReference;
            return other != null && other._id == _id && other._workId == _workId;
        }

        public override int GetHashCode()
        {
            return _id ^ (_workId << 16);
        }

        public static bool operator ==(PageReference a, PageReference b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(PageReference a, PageReference b)
        {
            return !(a == b);
        }
    }
}
