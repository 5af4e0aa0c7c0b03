/*
 * Checks that edit-mode actions on pages delete the cached map files named after those pages.
 * Files creates empty files in a ProcessMapData subfolder and returns their names. Edit posts the
 * action to the edit page and requires a 200, and Left reports which of the created names still
 * exist, in their original order. Each test then compares the survivors against an expected list.
 */
using System.IO;
using System.Linq;
using System.Net;
using Se.Tests.Server;
using Xunit;

namespace Se.Tests.Cms
{
    /// <summary>
    /// Publishing, saving and deleting pages in the stand-in's edit mode raise the page events that
    /// PluginStartup (registered in web.config) handles by deleting the page's cached map files.
    /// </summary>
    [Collection("Cms")]
    public class StartupTests
    {
        private readonly SiteFixture _site;

        public StartupTests(SiteFixture site)
        {
            _site = site;
        }

        private string Folder(string name)
        {
            return Path.Combine(_site.Site, "Extensions", "ProcessMapExtension", "ProcessMapData", name);
        }

        private string[] Files(string folder, params string[] names)
        {
            foreach (string name in names)
            {
                File.WriteAllText(Path.Combine(Folder(folder), name), "");
            }
            return names;
        }

        private string[] Left(string folder, string[] names)
        {
            return names.Where(n => File.Exists(Path.Combine(Folder(folder), n))).ToArray();
        }

        private string Edit(string page, string action)
        {
            // action is the only form field; the page id, or page_workversion, goes in the query
            // string.
            Reply response = Forms.Post(_site, "UI/edit/default.aspx?id=" + page, "action", action);
            Assert.Equal(HttpStatusCode.OK, response.Status);
            return response.Text;
        }

        [Fact]
        public void PublishingAPageDeletesItsPublishedFilesOnly()
        {
            string[] files = Files("ProcessMap_published", "12.png", "12.html", "12_sv.html", "123.png", "123.html", "13.png");
            Assert.Contains("Published 12", Edit("12", "publish"));
            // 123.png and 123.html survive, so the match is on the whole page id and not a prefix,
            // while the language file 12_sv.html is removed with page 12.
            Assert.Equal(new[] { "123.png", "123.html", "13.png" }, Left("ProcessMap_published", files));
        }

        [Fact]
        public void SavingAWorkVersionDeletesItsPendingFilesOnly()
        {
            string[] files = Files("ProcessMap_pending", "12_5.png", "12_5.html", "12_5_sv.html", "12_50.png", "12_6.png", "123_5.png");
            Assert.Contains("Saved 12_5", Edit("12_5", "save"));
            // 12_50 and 12_6 survive, so the work version must match exactly, while the language
            // file 12_5_sv.html goes with 12_5.
            Assert.Equal(new[] { "12_50.png", "12_6.png", "123_5.png" }, Left("ProcessMap_pending", files));
        }

        [Fact]
        public void DeletingAPageDeletesTheFilesOfItAndOfThePagesBelowIt()
        {
            string[] published = Files("ProcessMap_published", "20.png", "21.html", "201.png", "12.gif");
            string[] pending = Files("ProcessMap_pending", "20_3.png", "21_1.html", "201_1.png");
            Assert.Contains("Deleted 20", Edit("20", "delete"));
            // Page 21's files go along with page 20's, and page 21 itself answers NotFound
            // afterwards, while 201 is a separate page whose files stay.
            Assert.Equal(new[] { "201.png", "12.gif" }, Left("ProcessMap_published", published));
            Assert.Equal(new[] { "201_1.png" }, Left("ProcessMap_pending", pending));
            Assert.Equal(HttpStatusCode.NotFound, _site.Get("Templates/ProcessMapPage.aspx?id=21").Status);
        }
    }
}
