/*
 * Requests the client entry points of the running site. It checks that the admin redirect and the
 * editor link both point at a client application file under the extension path and carry the
 * server URL and the language as query values; the editor link also names the map.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Se.Tests.Server
{
    /// <summary>
    /// The ClickOnce links of the admin client (OpenAdminClientPage) and the editor
    /// (PropertyProcessMapControlUtil, shown by the viewer page).
    /// </summary>
    [Collection("Site")]
    public class ClientLinkTests
    {
        private readonly SiteFixture _site;

        public ClientLinkTests(SiteFixture site)
        {
            _site = site;
        }

        private string ExtensionUrl
        {
            // Trimming the slash gives the form the site uses for serverUrl: BaseUrl plus
            // Extensions/ProcessMapExtension, with no trailing slash.
            get { return _site.BaseUrl + SiteFixture.Extension.TrimEnd('/'); }
        }

        [Fact]
        public void AdminPage_RedirectsToTheAdminClient()
        {
            Reply response = _site.Get(SiteFixture.Extension + "Client/OpenAdminClient.aspx");

            // Get does not follow redirects, so the 302 and its Location header stay visible.
            Assert.Equal(HttpStatusCode.Found, response.Status);
            Uri location = new Uri(response.Headers["Location"]);
            Assert.Equal(ExtensionUrl + "/client/ProcessMap.Admin.application", location.GetLeftPart(UriPartial.Path));
            var query = HttpUtility.ParseQueryString(location.Query);
            Assert.Equal(ExtensionUrl, query["serverUrl"]);
            Assert.Equal("EN", query["language"]);
        }

        [Fact]
        public void AdminPage_WithDebug_PrintsTheUrl()
        {
            string location = _site.Get(SiteFixture.Extension + "Client/OpenAdminClient.aspx").Headers["Location"];

            // The URL taken from the plain request must appear in the page that Debug=1 prints.
            string page = _site.GetText(SiteFixture.Extension + "Client/OpenAdminClient.aspx?Debug=1");

            Assert.Contains("Url: " + location, page);
        }

        [Fact]
        public void EditorLink_CarriesTheMapAndServer()
        {
            string html = _site.GetText(SiteFixture.Extension + "ViewProcessMap.aspx?id=sample.xml");
            // The href is captured from the HTML attribute and decoded, since the query separators
            // in it appear there as entities.
            Uri link = new Uri(HttpUtility.HtmlDecode(Regex.Match(html, "id=\"editLink\" href=\"([^\"]*)\"").Groups[1].Value));

            Assert.Equal(ExtensionUrl + "/client/ProcessMap3.application", link.GetLeftPart(UriPartial.Path));
            var query = HttpUtility.ParseQueryString(link.Query);
            Assert.Equal("sample.xml", query["itemName"]);
            Assert.Equal("0", query["epiPageId"]);
            Assert.Equal(ExtensionUrl, query["serverUrl"]);
            Assert.Equal("EN", query["language"]);
        }
    }
}
