/*
 * Tests the link dialog in two ways. The Open_ tests fetch the page's HTML through the site
 * fixture and match its markup and inline script calls. The Insert and Delete tests go through
 * DialogBrowser.Run, which loads the dialog in an opener page, runs a script snippet with its
 * helpers d, type and tab, and returns the opener's report text. Callback turns a "callback:"
 * report into named link fields.
 */
using System.Collections.Specialized;
using System.Web;
using Se.Tests.Server;
using Xunit;

namespace Se.Tests.ElviRix
{
    /// <summary>
    /// The ElviRix link dialog in the site: opened over HTTP, and worked in headless Chromium with the
    /// link handed back to the opener's callback.
    /// </summary>
    [Collection("Site")]
    public class DialogTests
    {
        /// <summary>
        /// Handed in by xUnit through the constructor because of the "Site" collection; every test
        /// reads the site through it.
        /// </summary>
        private readonly SiteFixture _site;

        public DialogTests(SiteFixture site)
        {
            _site = site;
        }

        /// <summary>
        /// Fails the test on an "alert:" or "none" report, then parses what follows the prefix as a
        /// URL-decoded query string. For example, "callback:url=...&amp;text=Example" gives
        /// link["text"] == "Example".
        /// </summary>
        private static NameValueCollection Callback(string result)
        {
            Assert.StartsWith("callback:", result);
            return HttpUtility.ParseQueryString(result.Substring("callback:".Length));
        }

        [Fact]
        public void Open_ShowsTabsIconsAndButtons()
        {
            string html = _site.GetText(DialogBrowser.Dialog);

            // The tab order Web Page, File, E-mail gives the indices 0, 1 and 2 that tab() and
            // showTab use in the other tests.
            Assert.Matches("<div id=\"targetTabs\"><span[^>]*>Web Page</span><span[^>]*>File</span><span[^>]*>E-mail</span></div>", html);
            foreach (string icon in new[] { "Document.png", "Excel.png", "ExternalLink.png", "Mail.png", "Pdf.png", "Word.png" })
            {
                Assert.Contains("<option value=\"" + icon + "\">", html);
            }
            Assert.Contains("iconPath: \"/Extensions/ElviRix/LinkIcons/\"", html);
            Assert.Contains("value=\"Insert link\"", html);
            Assert.Contains("value=\"Delete\"", html);
            Assert.Contains("value=\"Cancel\"", html);
        }

        [Fact]
        public void Open_HideDeleteButton_LeavesOutDelete()
        {
            // Checks that the button's id is absent from the markup, so the option must leave the
            // element out, not just hide it.
            Assert.DoesNotContain("id=\"deleteButton\"", _site.GetText(DialogBrowser.Dialog + "?HideDeleteButton=True"));
        }

        /// <summary>
        /// Each row gives a current link and what the dialog must pick for it. A "#summary"
        /// bookmark goes to tab 0 with the field value "summary". A mailto address goes to tab 2
        /// with the scheme stripped.
        /// </summary>
        [Theory]
        [InlineData("mailto:anna@example.com", "targetRadioMailTo", 2, "mailTo", "anna@example.com")]
        [InlineData("#summary", "targetRadioBookmark", 0, "bookmark", "summary")]
        [InlineData("file:///server/share/guide.pdf", "targetRadioNetworkFile", 1, "localFileURL", "file:///server/share/guide.pdf")]
        [InlineData("http://example.com/a?b=1", "targetRadioExternal", 0, "externalURL", "http://example.com/a?b=1")]
        public void Open_CurrentLink_ChoosesItsTabRadioAndField(string url, string radio, int tab, string field, string value)
        {
            string html = _site.GetText(DialogBrowser.Dialog + "?url=" + HttpUtility.UrlEncode(url) + "&target=content");

            Assert.Contains("check(\"" + radio + "\");", html);
            Assert.Contains("showTab(" + tab + ");", html);
            // The expected attribute is built with HtmlAttributeEncode, so this relies on the page
            // encoding the value the same way.
            Assert.Contains("id=\"" + field + "\" value=\"" + HttpUtility.HtmlAttributeEncode(value) + "\"", html);
            // a named frame joins the target frames, chosen
            Assert.Matches("<option selected=\"selected\" value=\"content\">content</option>", html);
        }

        [Fact]
        public void InsertWebPageLink_HandsTheLinkToTheCallback()
        {
            // The empty query opens the dialog with no current link. The target frame is a select,
            // so the script assigns its value directly and does not use type().
            NameValueCollection link = Callback(DialogBrowser.Run(_site, "",
                "type('linkText', 'Example'); type('linkTitle', 'An example'); d.getElementById('linkContentTargetFrame').value = '_blank';" +
                "type('externalURL', 'http://example.com/page'); d.getElementById('insertButton').click();"));

            Assert.Equal("http://example.com/page", link["url"]);
            Assert.Equal("Example", link["text"]);
            Assert.Equal("An example", link["title"]);
            Assert.Equal("_blank", link["target"]);
        }

        [Fact]
        public void InsertFileLink_HandsTheLinkToTheCallback()
        {
            // tab(1) switches to the File tab before its field is filled, and the icon select is
            // set directly.
            NameValueCollection link = Callback(DialogBrowser.Run(_site, "",
                "type('linkText', 'Guide'); tab(1); type('localFileURL', 'file:///server/share/guide.pdf');" +
                "d.getElementById('linkIcon').value = 'Pdf.png'; d.getElementById('insertButton').click();"));

            Assert.Equal("file:///server/share/guide.pdf", link["url"]);
            Assert.Equal("Guide", link["text"]);
            Assert.Equal("Pdf.png", link["icon"]);
        }

        [Fact]
        public void InsertMailLink_HandsTheLinkToTheCallback()
        {
            NameValueCollection link = Callback(DialogBrowser.Run(_site, "",
                "type('linkText', 'Write to us'); tab(2); type('mailTo', 'anna@example.com'); d.getElementById('insertButton').click();"));

            // The mail field holds only the address, and the callback's url gains the "mailto:"
            // prefix.
            Assert.Equal("mailto:anna@example.com", link["url"]);
            Assert.Equal("Write to us", link["text"]);
        }

        [Fact]
        public void Delete_HandsAnEmptyLinkToTheCallback()
        {
            // The query starts with "&" because Run appends it after "CallbackFunction=linkDone".
            // Opening with an existing link gives the dialog something to delete.
            string result = DialogBrowser.Run(_site, "&url=" + HttpUtility.UrlEncode("http://example.com/") + "&text=Old",
                "d.getElementById('deleteButton').click();");

            // Nothing follows the prefix, so Delete hands the callback an empty link.
            Assert.Equal("callback:", result);
        }

        [Fact]
        public void InsertWithoutText_GivesItsMessage()
        {
            // No link text is typed, so the dialog alerts, and the opener's alert override reports
            // it instead of a callback.
            string result = DialogBrowser.Run(_site, "",
                "type('externalURL', 'http://example.com/'); d.getElementById('insertButton').click();");

            Assert.Equal("alert:You must enter text for the text link", result);
        }

        [Fact]
        public void InsertWithoutTarget_GivesItsMessage()
        {
            // the web page tab's address keeps its "http://" start
            string result = DialogBrowser.Run(_site, "", "type('linkText', 'Example'); d.getElementById('insertButton').click();");

            Assert.Equal("alert:You must select a target for the link", result);
        }
    }
}
