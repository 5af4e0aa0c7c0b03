/*
 * Runs the two scheduled jobs through the site's admin page and checks what each leaves behind:
 * the text the job returns, the map files on disk, the single HTML report in App_Data and the
 * mails the SMTP sink captured. JobTests uses the collection's shared WebServiceSite, where the
 * converter saves its output, so the converted old.xml stays on that site for later tests.
 * ReportOnlyTests builds its own ReportOnlySite through IClassFixture, set to report-only. Both
 * classes carry the "WebService" collection, so they run one at a time with the other service
 * tests.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Se.Tests.WebService
{
    /// <summary>
    /// The two scheduled jobs, run from the stand-in's job list in the site.
    /// </summary>
    [Collection("WebService")]
    public class JobTests
    {
        public const string Converter = "Se.Beldavia.EPiServer.Schedule.ProcessMapConverter";
        public const string Reporter = "Se.Beldavia.EPiServer.Schedule.ProcessMapBrokenLinkReporterSchedule";
        private readonly WebServiceSite _site;

        public JobTests(WebServiceSite site)
        {
            _site = site;
        }

        /// <summary>
        /// Counts literal, non-overlapping occurrences; Regex.Escape keeps "." and "?" from acting
        /// as patterns, so Count("id=99 id=99", "id=99") is 2.
        /// </summary>
        private static int Count(string text, string part)
        {
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        /// <summary>
        /// Takes the address from the first "To: &lt;...&gt;" header line; with no such line the
        /// failed match yields an empty string.
        /// </summary>
        private static string To(string mail)
        {
            return Regex.Match(mail, "\nTo: <([^>]*)>").Groups[1].Value;
        }

        [Fact]
        public void ConverterTurnsOldMapsIntoNewOnesThroughTheServiceKeepingABackup()
        {
            Assert.Equal("Conversion done without errors!", _site.Run(Converter));

            string map = File.ReadAllText(_site.MapPath("old.xml"));
            Assert.Contains("<Diagram", map);
            // The three items of OldMap come back as three V2 process items, tagged 100, 101 and
            // 102.
            Assert.Contains("<Tag>ProcessMapEditor.Data.V2.ProcessItem|100</Tag>", map);
            Assert.Contains("<Tag>ProcessMapEditor.Data.V2.ProcessItem|101</Tag>", map);
            Assert.Contains("<Tag>ProcessMapEditor.Data.V2.ProcessItem|102</Tag>", map);
            Assert.Contains("Order form", map);
            // The link from item 1 to page 31 becomes a page URL with its language, and its
            // ampersand is escaped in the XML.
            Assert.Contains("/Templates/ProcessMapPage.aspx?id=31&amp;epslanguage=en", map);
            // The backup keeps the unconverted map exactly as the fixture wrote it.
            Assert.Equal(WebServiceSite.OldMap, File.ReadAllText(_site.MapPath("old.xml.bak")));
            string report = _site.Report("ConverterReports");
            Assert.Contains("<h3>Converting page Old process</h3>", report);
            // Item 1's template 1 has no translation, yet the job still saves and finishes.
            Assert.Contains("No translation for symbol found! TemplateId = 1<br>Saving data<br>Conversion done!", report);
            string mail = _site.Mails("ProcessMap convertion report").Single();
            Assert.Equal(WebServiceSite.Responsible, To(mail));
            Assert.Contains("<h3>Converting page Old process</h3>", mail);
        }

        [Fact]
        public void BrokenLinkReporterChecksEveryLinkAndMailsTheReportToEachReceiverOnce()
        {
            // Pages 30, 31 and 32 have page type 2, the only one configured; page 40 is type 3 and
            // is skipped. Pages 30 and 31 share links.xml with three missing targets each, so 2 ×
            // 3 = 6.
            Assert.Equal("3 pages was checked. Found 6 broken links found in 2 pages", _site.Run(Reporter));

            // On pages 30 and 31: the missing page, symbol and file; the good ones are not listed.
            string report = _site.Report("BrokenLinkReports");
            // Each missing target appears twice per page: 2 pages × 2 = 4.
            Assert.Equal((4, 4, 4), (Count(report, "id=99"), Count(report, "none.svg"), Count(report, "absent.txt")));
            Assert.Equal((0, 0, 2), (Count(report, "process.svg"), Count(report, "present.txt"), Count(report, "Not Found")));
            // Page 31's editor is an unknown user, and the report still names them.
            Assert.Contains("<td>ghost</td>", report);
            // The symbol's title appears once for each of the six broken links.
            Assert.Equal(6, Count(report, "<td>\n" + WebServiceSite.SymbolTitle + "\n"));

            string[] mails = _site.Mails("Broken ProcessMap links");
            // Receivers are page 30's editor, its MapOwner value and the responsible address. The
            // unknown editor of page 31 gets no mail. Sorting makes the check independent of the
            // order mails are sent in.
            Assert.Equal(new[] { "admin@example.com", "editor@example.com", WebServiceSite.Responsible }, mails.Select(To).OrderBy(t => t));
            string all = mails.Single(m => To(m) == WebServiceSite.Responsible);
            Assert.Equal((1, 1), (Count(all, "<h3>Ordering</h3>"), Count(all, "<h3>Delivery</h3>")));
            Assert.Contains("href=\"" + _site.BaseUrl + "UI/edit/default.aspx?id=31&mode=simpleeditmode\"", all);
            foreach (string mail in mails.Where(m => To(m) != WebServiceSite.Responsible))
            {
                // Editor and owner belong to page 30 only, so their mails list Ordering and not
                // Delivery.
                Assert.Equal((1, 0), (Count(mail, "<h3>Ordering</h3>"), Count(mail, "<h3>Delivery</h3>")));
            }
        }
    }

    [Collection("WebService")]
    public class ReportOnlyTests : IClassFixture<ReportOnlySite>
    {
        private readonly ReportOnlySite _site;

        public ReportOnlyTests(ReportOnlySite site)
        {
            _site = site;
        }

        [Fact]
        public void ConverterInReportOnlyModeLeavesTheMapsAsTheyAre()
        {
            Assert.Equal("Conversion done without errors!", _site.Run(JobTests.Converter));

            // In report-only mode old.xml stays byte for byte as written.
            Assert.Equal(WebServiceSite.OldMap, File.ReadAllText(_site.MapPath("old.xml")));
            Assert.Contains("TemplateId = 1<br>Skipping step \"Saving data\"<br>Conversion done!", _site.Report("ConverterReports"));
        }
    }
}
