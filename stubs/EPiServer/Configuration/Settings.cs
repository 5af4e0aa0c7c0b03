// Stand-in for EPiServer CMS 5: the site settings, from the appSettings EPsSiteUrl, EPsUIUrl and EPsStartPage.
using System;
using System.Configuration;
using System.Web;

namespace EPiServer.Configuration
{
    public class Settings
    {
        private static readonly Settings _instance = new Settings();
        private Uri _siteUrl;

        public static Settings Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// EPsSiteUrl; without it the address of the site that the first request came to, such as
        /// "http://127.0.0.1:8080/".
        /// </summary>
        public Uri SiteUrl
        {
            get
            {
                if (_siteUrl == null)
                {
                    string url = ConfigurationManager.AppSettings["EPsSiteUrl"];
                    if (string.IsNullOrEmpty(url))
                    {
                        HttpRequest request = HttpContext.Current.Request;
                        url = request.Url.GetLeftPart(UriPartial.Authority) + VirtualPathUtility.AppendTrailingSlash(request.ApplicationPath);
                    }
                    _siteUrl = new Uri(url);
                }
                return _siteUrl;
            }
        }

        /// <summary>
        /// EPsUIUrl, "~/UI/" by default: the folder of the edit and admin pages.
        /// </summary>
        public Uri UIUrl
        {
            get { return new Uri(ConfigurationManager.AppSettings["EPsUIUrl"] ?? "~/UI/", UriKind.RelativeOrAbsolute); }
        }

        /// <summary>
        /// EPsStartPage: the id of the site's start page.
        /// </summary>
        public int PageStartId
        {
            get { return int.Parse(ConfigurationManager.AppSettings["EPsStartPage"]); }
        }
    }
}
