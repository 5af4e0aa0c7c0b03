/*
 * Calls each SOAP operation through SiteFixture.Soap and checks the result against the site copy's
 * App_Data. The operations cover server time, templates, fonts, languages, map names and the map
 * listing, diagnostics, saving and loading maps, and reading and writing the settings. Some tests
 * write into the shared data folder: saved.xml, a GUID-named map and the changed Configuration.xml
 * stay there for later tests of the same fixture.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Xunit;

namespace Se.Tests.Server
{
    /// <summary>
    /// Each operation of the SOAP service ProcessMapService.asmx, on the site's App_Data.
    /// </summary>
    [Collection("Site")]
    public class ServiceTests
    {
        private readonly SiteFixture _site;

        public ServiceTests(SiteFixture site)
        {
            _site = site;
        }

        private static string[] Strings(XmlElement result)
        {
            // Array results arrive as one child element per item, and their inner texts give the
            // values in order.
            return result.ChildNodes.Cast<XmlNode>().Select(n => n.InnerText).ToArray();
        }

        [Fact]
        public void Ping_ReturnsTheServerTime()
        {
            // The reply is an XML Schema dateTime; reading it as local time lets it be compared
            // with this machine's clock, which the host shares.
            DateTime time = XmlConvert.ToDateTime(_site.Soap("Ping").InnerText, XmlDateTimeSerializationMode.Local);

            // One minute each way allows for the time the call takes and for any rounding.
            Assert.InRange(time, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void Templates_AreReadFromTheTemplateFolder()
        {
            XmlElement all = _site.Soap("GetAllTemplates");
            // The ids are compared as strings and sorted, so the order the service lists them in
            // does not matter.
            Assert.Equal(new[] { "200", "201" }, all.ChildNodes.Cast<XmlElement>().Select(t => t.GetAttribute("templateId")).OrderBy(id => id).ToArray());

            XmlElement template = _site.Soap("GetTemplate", "<templateId>201</templateId>");
            Assert.Equal("End", template.GetAttribute("name"));
        }

        [Fact]
        public void SaveAndLoad_AMap()
        {
            string xml = File.ReadAllText(_site.DataPath("sample.xml")).Replace("<Text>Plan</Text>", "<Text>Saved</Text>");

            // Escape turns the map XML into element text, so it travels as one string value rather
            // than as child elements; the service returns the identifier it saved under.
            Assert.Equal("saved.xml", _site.Soap("SaveProcessMap", "<identifier>saved.xml</identifier><xmlDefinition>" + SiteFixture.Escape(xml) + "</xmlDefinition>").InnerText);

            // The file must hold exactly the sent text, and LoadProcessMap must return that text
            // unchanged.
            Assert.Equal(xml, File.ReadAllText(_site.DataPath("saved.xml")));
            Assert.Equal(xml, _site.Soap("LoadProcessMap", "<identifier>saved.xml</identifier>").InnerText);
        }

        [Fact]
        public void Save_UnderANameOutsideTheDataFolder_GetsANewName()
        {
            // An identifier that climbs out of the data folder is not used as a path.
            string name = _site.Soap("SaveProcessMap", "<identifier>../escape.xml</identifier><xmlDefinition>&lt;Diagram /&gt;</xmlDefinition>").InnerText;

            // The replacement name is a GUID in its 36-character form with hyphens, followed by
            // .xml.
            Assert.Matches("^[0-9a-f-]{36}\\.xml$", name);
            Assert.True(File.Exists(_site.DataPath(name)));
            Assert.False(File.Exists(Path.Combine(_site.Site, "App_Data", "escape.xml")));
        }

        [Fact]
        public void Load_OfAMissingMap_GivesNothing()
        {
            // With no map there is no Result element in the reply, and Soap returns that as null.
            Assert.Null(_site.Soap("LoadProcessMap", "<identifier>nosuch.xml</identifier>"));
        }

        [Fact]
        public void Settings_AreReadAndWritten()
        {
            XmlElement configuration = _site.Soap("GetConfiguration");
            Assert.Equal("4", configuration["GridSize"].InnerText);
            configuration["GridSize"].InnerText = "8";

            // SaveConfiguration returns nothing, so its reply has no Result element.
            Assert.Null(_site.Soap("SaveConfiguration", "<configuration>" + configuration.InnerXml + "</configuration>"));

            Assert.Contains("<GridSize>8</GridSize>", File.ReadAllText(_site.DataPath("Configuration.xml")));
            // The service rereads the file when its watcher reports the change.
            string gridSize = null;
            // Polls up to 50 times with 100 ms pauses, about five seconds in all, because the
            // watcher reports the change some time after the save; Sleep runs after each try.
            for (int i = 0; i < 50 && gridSize != "8"; i++, Thread.Sleep(100))
            {
                gridSize = _site.Soap("GetConfiguration")["GridSize"].InnerText;
            }
            Assert.Equal("8", gridSize);
        }

        [Fact]
        public void Fonts_AreTheServersFonts()
        {
            // Host and test run on one machine, so the service's list must equal this process's
            // installed font families, in the same order.
            Assert.Equal(FontFamily.Families.Select(f => f.Name).ToArray(), Strings(_site.Soap("GetAllFonts")));
        }

        [Fact]
        public void Languages_AreTheSitesLanguage()
        {
            Assert.Equal(new[] { "EN" }, Strings(_site.Soap("GetAllLanguages")));
        }

        [Fact]
        public void MapName_IsTheFileName()
        {
            // Only the file part before the bar counts, and the name is that file name without its
            // extension.
            Assert.Equal("sample", _site.Soap("GetProcessMapName", "<identifier>sample.xml|Links</identifier>").InnerText);
        }

        [Fact]
        public void PageCollection_ListsTheMaps()
        {
            XmlElement pages = _site.Soap("GetPageCollection");

            XmlElement sample = pages.ChildNodes.Cast<XmlElement>().Single(p => p["Identifier"].InnerText == "sample.xml");
            Assert.Equal("sample", sample["Name"].InnerText);
            // Configuration.xml lies in the same folder as the maps but is not listed as one.
            Assert.DoesNotContain(pages.ChildNodes.Cast<XmlElement>(), p => p["Identifier"].InnerText == "Configuration.xml");
        }

        [Fact]
        public void DiagnosticsTest_ReportsDataAndLicence()
        {
            string report = _site.Soap("DiagnosticsTest").InnerText;

            Assert.Contains("XMLDataPath: " + Path.Combine(_site.Site, "App_Data", "ProcessMaps"), report);
            Assert.Contains("Templates: 2", report);
            // No licence is set up for the site copy, so the report shows the licence message.
            Assert.Contains("License: The assembly is missing license information.", report);
        }
    }
}
