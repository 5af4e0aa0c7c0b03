/*
 * Covers how the page template and edit mode render a page's process map on the shared CMS site.
 * The view test expects the licence message in place of the map in both languages, and no files
 * written for page 12. The edit-mode tests find the hidden field's id from the generated SetMap
 * script and check that the editor's parameters and the Copy pop-up link carry the page, work
 * version and language. They also post a new map name into that field, and check that saving
 * creates a work version holding it while page 13 keeps order.xml.
 */
using System.IO;
using System.Text.RegularExpressions;
using Se.Tests.Server;
using Xunit;

namespace Se.Tests.Cms
{
    [Collection("Cms")]
    public class ViewerTests
    {
        private readonly SiteFixture _site;

        public ViewerTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void APageWithAMapShowsTheViewersLicenceMessageInsteadOfTheMap()
        {
            string html = _site.GetText("Templates/ProcessMapPage.aspx?id=12");
            Assert.Contains("<h1>Order process</h1>", html);
            Assert.Contains("The assembly is missing license information.", html);
            Assert.DoesNotContain("ProcessMap_published/12", html);
            Assert.DoesNotContain("<map", html);
            Assert.Contains("The assembly is missing license information.", _site.GetText("Templates/ProcessMapPage.aspx?id=12&epslanguage=sv"));
            // Without a licence no map image or image map is written either.
            Assert.Empty(Directory.GetFiles(Path.Combine(_site.Site, Forms.Extension, "ProcessMapData", "ProcessMap_published"), "12*"));
        }

        [Fact]
        public void EditModeWritesTheEditorsParametersAndTheCopyButton()
        {
            string html = _site.GetText("UI/edit/default.aspx?id=12_5");
            // Only the function's prefix in Groups[1] is used; the hidden input asserted next must
            // carry that same id.
            string id = Regex.Match(html, "function (\\w+)SetMap\\(value\\) \\{ document.getElementById\\('(\\w+)'\\).value = value; \\}").Groups[1].Value;
            Assert.NotEmpty(id);
            Assert.Contains("<input type=\"hidden\" id=\"" + id + "\" name=\"" + id + "\" value=\"order.xml\" />", html);
            foreach (string[] param in new[] { new[] { "StartPageId", "12" }, new[] { "StartWorkPageId", "5" },
                new[] { "ProcessMapOriginalFilename", "order.xml" }, new[] { "Language", "en" } })
            {
                Assert.Contains("<param name=\"" + param[0] + "\" value=\"" + param[1] + "\" />", html);
            }
            // The ampersands are HTML-encoded because the link sits in markup, and the clientid is
            // the id found above.
            Assert.Contains("/" + Forms.Extension + "CopyPopUp.aspx?pageid=12&amp;clientid=" + id + "&amp;lang=en&amp;uilang=en", html);
        }

        [Fact]
        public void TheMapThatSetMapPutsInTheFieldIsSavedWithThePage()
        {
            string html = _site.GetText("UI/edit/default.aspx?id=13");
            string id = Regex.Match(html, "function (\\w+)SetMap").Groups[1].Value;

            // The hidden field's name is posted with the new value, as SetMap would set it before
            // a save.
            string saved = Forms.Post(_site, "UI/edit/default.aspx?id=13", id, "order_sv.xml", "action", "save").Text;
            // The new work version's number is not known beforehand, so it is read from the result
            // paragraph.
            string workVersion = Regex.Match(saved, "<p id=\"result\">Saved (13_\\d+)</p>").Groups[1].Value;
            Assert.NotEmpty(workVersion);
            Assert.Contains("<param name=\"ProcessMapOriginalFilename\" value=\"order_sv.xml\" />", _site.GetText("UI/edit/default.aspx?id=" + workVersion));
            Assert.Contains("<param name=\"ProcessMapOriginalFilename\" value=\"order.xml\" />", _site.GetText("UI/edit/default.aspx?id=13"));
        }
    }
}
