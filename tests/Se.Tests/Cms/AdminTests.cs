/*
 * Drives the plug-in's settings page on the shared CMS site through real GETs and form posts, and
 * inspects Configuration.xml under the site's ProcessMapData folder. A save posts the __VIEWSTATE
 * scraped from a fresh GET together with the field values and expects a redirect back to the page.
 * It then reads the file with ProcessMapConfiguration and fetches the page again to see the stored
 * values rendered. The error test compares the file before and after the post, and the menu test
 * follows the admin link to the same page.
 */
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using ProcessMapEditor.Data.Configuration;
using Se.Tests.Server;
using Xunit;

namespace Se.Tests.Cms
{
    [Collection("Cms")]
    public class AdminTests
    {
        private const string SettingsPage = Forms.Extension + "ProcessMapExtension.aspx";
        private readonly SiteFixture _site;

        public AdminTests(SiteFixture site)
        {
            _site = site;
        }

        private string ConfigurationFile
        {
            get { return Path.Combine(_site.Site, "Extensions", "ProcessMapExtension", "ProcessMapData", "ProcessMap_XMLDefinitions", "Configuration.xml"); }
        }

        [Fact]
        public void SettingsAreShownSavedIntoConfigurationXmlAndShownAgain()
        {
            string page = _site.GetText(SettingsPage);
            Assert.Contains("<span class=\"epitabactive\">General</span>", page);
            Assert.Contains("<span class=\"epitabinactive\">Menu</span>", page);
            Assert.Contains("<tr tabName=\"Menu\" id=\"tabContent4\" style=\"display:none;\">", page);

            // selSelectedTemplates is sent twice, 101 then 100, and the stored list and the
            // rendered select keep that order rather than numeric order.
            Reply saved = Forms.Post(_site, SettingsPage, "__VIEWSTATE", Forms.Hidden(page, "__VIEWSTATE"),
                "EditorWidth", "1000", "EditorHeight", "600", "GridSize", "20", "GridMode", "hidden", "hf_lineColor", "Red",
                "selSelectedTemplates", "101", "selSelectedTemplates", "100", "ProcessMapMenuOpacity", "60", "MenuAlwaysShow", "on");
            // Forms.Post does not follow redirects, so the 302 and its Location header can be
            // checked here.
            Assert.Equal(HttpStatusCode.Found, saved.Status);
            Assert.EndsWith("/" + SettingsPage, saved.Headers["Location"]);

            ProcessMapConfiguration stored = ProcessMapConfiguration.GetFromXmlFile(ConfigurationFile);
            // One tuple compares all seven stored values: the checkbox's "on" is read back as true
            // and "hidden" as GridMode.Hidden.
            Assert.Equal((1000, 600, 20, GridMode.Hidden, "Red", 60, true),
                (stored.EditorSize.Width, stored.EditorSize.Height, stored.GridSize, stored.GridMode, stored.LineColor, stored.MenuOpacity, stored.MenuAlwaysShow));
            Assert.Equal(new[] { 101, 100 }, stored.SelectedTemplates);

            string again = _site.GetText(SettingsPage);
            Assert.Contains("name=\"EditorWidth\" value=\"1000\"", again);
            Assert.Contains("<option value=\"hidden\" selected>", again);
            Assert.Contains("border:solid 1px gray;Background-Color:Red;", again);
            // The two chosen templates must appear as the select's only options, in posted order,
            // right before its closing tag.
            Assert.Matches("id=\"selSelectedTemplates\"[^>]*>\\s*<option value=\"101\">Start and end</option>\\s*<option value=\"100\">Process</option>\\s*</select>", again);
        }

        [Fact]
        public void ANonNumberInANumberFieldGivesThePagesErrorAndSavesNothing()
        {
            string page = _site.GetText(SettingsPage);
            // Null marks a file that does not exist yet, so the last assert also requires that a
            // failed post does not create one.
            string before = File.Exists(ConfigurationFile) ? File.ReadAllText(ConfigurationFile) : null;

            Reply response = Forms.Post(_site, SettingsPage, "__VIEWSTATE", Forms.Hidden(page, "__VIEWSTATE"),
                "EditorWidth", "wide", "EditorHeight", "600", "GridSize", "-1");
            Assert.Equal(HttpStatusCode.OK, response.Status);
            string html = response.Text;
            // Only failing fields are listed, in field order: "wide" and -1 fail, while 600
            // passes.
            Assert.Contains("EditorWidth must contain a positive integer<br>GridSize must contain a positive integer<br>", html);
            Assert.DoesNotContain("EditorHeight must", html);
            Assert.Equal(before, File.Exists(ConfigurationFile) ? File.ReadAllText(ConfigurationFile) : null);
        }

        [Fact]
        public void TheAdminMenuListsThePlugInsLinkWhichOpensTheSettings()
        {
            string admin = _site.GetText("UI/admin/default.aspx");
            // The group captures the href without its leading slash, so it can be compared with
            // SettingsPage and fetched as a relative path.
            Match link = Regex.Match(admin, "<ul id=\"adminmenu\">.*?<a href=\"/([^\"]*)\"[^>]*>ProcessMap</a>");
            Assert.True(link.Success, admin);
            Assert.Equal(SettingsPage, link.Groups[1].Value);
            Assert.Contains("name=\"EditorWidth\"", _site.GetText(link.Groups[1].Value));
        }
    }
}
