using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Se.Tests.Server;
using Xunit;

namespace Se.Tests.Cms
{
    /// <summary>
    /// The CMS tests run in a site copy and host of their own (SiteFixture), so the plug-in's
    /// statics do not meet those of the server tests.
    /// </summary>
    [CollectionDefinition("Cms")]
    public class CmsCollection : ICollectionFixture<SiteFixture>
    {
    }

    internal static class Forms
    {
        public const string Extension = "Extensions/ProcessMapExtension/";

        /// <summary>
        /// Posts the name/value pairs as a form, without following a redirect.
        /// </summary>
        public static Reply Post(SiteFixture site, string path, params string[] fields)
        {
            StringBuilder body = new StringBuilder();
            for (int i = 0; i < fields.Length; i += 2)
            {
                body.Append(body.Length == 0 ? "" : "&").Append(HttpUtility.UrlEncode(fields[i])).Append('=').Append(HttpUtility.UrlEncode(fields[i + 1]));
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(site.BaseUrl + path);
            request.Method = "POST";
            request.AllowAutoRedirect = false;
            request.Timeout = 120000;
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] data = Encoding.UTF8.GetBytes(body.ToString());
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            using (MemoryStream content = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(content);
                return new Reply { Status = response.StatusCode, ContentType = response.ContentType, Headers = response.Headers, Body = content.ToArray() };
            }
        }

        /// <summary>
        /// The value of the page's hidden field of that name (__VIEWSTATE, __EVENTVALIDATION).
        /// </summary>
        public static string Hidden(string html, string name)
        {
            Match match = Regex.Match(html, "name=\"" + name + "\" id=\"" + name + "\" value=\"([^\"]*)\"");
            return match.Success ? HttpUtility.HtmlDecode(match.Groups[1].Value) : null;
        }
    }
}
