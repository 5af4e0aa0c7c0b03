using System;
using System.Collections.Specialized;
using System.Web;

namespace Se.AlteTec
{
    /// <summary>
    /// A URL whose query string parameters can be read and set by name.
    /// </summary>
    public class UriUtil
    {
        private string _path;
        private NameValueCollection _query;

        /// <summary>
        /// Splits the URL at '?' into the path and its query parameters.
        /// </summary>
        public UriUtil(string url)
        {
            int index = url.IndexOf('?');
            _path = index < 0 ? url : url.Substring(0, index);
            _query = HttpUtility.ParseQueryString(index < 0 ? "" : url.Substring(index + 1));
        }

        /// <summary>
        /// A query parameter; null when it is missing. Setting null removes it.
        /// </summary>
        public string this[string name]
        {
            get { return _query[name]; }
            set
            {
                if (value == null) _query.Remove(name);
                else _query[name] = value;
            }
        }

        public override string ToString()
        {
            string query = _query.ToString();
            return query.Length == 0 ? _path : _path + "?" + query;
        }

        public static string EnsureSlashAtEnd(string path)
        {
            if (path == null || path.EndsWith("/")) return path;
            return path + "/";
        }
    }
}
