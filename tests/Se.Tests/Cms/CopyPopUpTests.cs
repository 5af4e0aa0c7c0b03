/*
 * Exercises the pop-up that copies a process map from another language version of a page, using a
 * GET for the list and a postback for the choice. Choose scrapes __VIEWSTATE and __EVENTVALIDATION
 * from a fresh GET of the same URL and posts them with the language and the Copy button. It
 * returns the reply's HTML, which should hold a script calling the opener's SetMap function,
 * prefixed with the client id, with the chosen map file.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Se.Tests.Server;
using Xunit;

namespace Se.Tests.Cms
{
    [Collection("Cms")]
    public class CopyPopUpTests
    {
        private const string PopUp = Forms.Extension + "CopyPopUp.aspx";
        private readonly SiteFixture _site;

        public CopyPopUpTests(SiteFixture site)
        {
            _site = site;
        }

        private string Choose(string path, string language)
        {
            string html = _site.GetText(path);
            return Forms.Post(_site, path, "__VIEWSTATE", Forms.Hidden(html, "__VIEWSTATE"),
                "__EVENTVALIDATION", Forms.Hidden(html, "__EVENTVALIDATION"), "LanguageDropDown", language, "SelectButton", "Copy").Text;
        }

        [Fact]
        public void ListsTheOtherLanguageVersionsWithAMapAndReturnsTheScriptThatSetsTheChosenOne()
        {
            string path = PopUp + "?pageid=12&clientid=ctl00&lang=en&uilang=en";
            string html = _site.GetText(path);
            // en is the version being edited and de has no map.
            Assert.Equal(new[] { "sv: Orderprocess [sv]" },
                Regex.Matches(html, "<option value=\"(\\w+)\">([^<]*)</option>").Cast<Match>().Select(m => m.Groups[1].Value + ": " + m.Groups[2].Value));

            Assert.Contains("<script type=\"text/javascript\">window.opener.ctl00SetMap('order_sv.xml');", Choose(path, "sv"));
        }

        [Fact]
        public void TheClientIdKeepsOnlyTheCharactersOfAScriptName()
        {
            // The expected name xalert1 is what is left of x');alert(1);// once the quote,
            // brackets, semicolons and slashes are dropped.
            string result = Choose(PopUp + "?pageid=12&clientid=" + System.Uri.EscapeDataString("x');alert(1);//") + "&lang=en&uilang=en", "sv");
            Assert.Contains("window.opener.xalert1SetMap('order_sv.xml');", result);
        }

        [Fact]
        public void APageWithoutOtherMapsOrAMissingValueGivesTheTextsInsteadOfTheList()
        {
            string none = _site.GetText(PopUp + "?pageid=13&clientid=ctl00&lang=en&uilang=en");
            Assert.Contains("No other language version of this page has a process map.", none);
            Assert.DoesNotContain("<select", none);

            // Leaving out uilang alone is enough to get the error text instead of the list.
            string missing = _site.GetText(PopUp + "?pageid=12&clientid=ctl00&lang=en");
            Assert.Contains("<div style=\"color:red;\">The process map could not be copied.</div>", missing);
            Assert.DoesNotContain("<select", missing);
        }
    }
}
