/*
 * Checks DataFactory against the shared MapServer fixture. Web-service calls must carry the
 * forms-authentication cookie, and a template must be fetched only once and then reused.
 * Configuration, symbol translation and link URLs must come from the server, and SVG symbol data
 * is read over HTTP or, in server-side mode, from a local folder. Settings made here go to
 * DataFactory.Instance or to static members, so they outlive each test, and the test that switches
 * to disk mode restores those settings.
 */
using System.IO;
using System.Linq;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Templates;
using ProcessMapEditor.Data.WebServices;
using Xunit;

namespace Se.Tests.ProcessMapEditorData
{
    [Collection("ProcessMapData")]
    public class DataFactoryTests
    {
        private readonly MapServer _server;

        public DataFactoryTests(MapServer server)
        {
            _server = server;
        }

        [Fact]
        public void ServiceSendsTheCookieAndTemplatesAreFetchedOnce()
        {
            DataFactory factory = DataFactory.Instance;
            factory.FormsAuthenticateCookieName = ".ASPXAUTH";
            factory.FormsAuthenticateCookieValue = "ticket";
            factory.FormsAuthenticateCookiePath = "/";
            // Registered on the shared server just before the fetch; 105 is not among the
            // configuration's selected templates.
            _server.Templates[105] = MapServer.Template(105, "new.svg");
            // Requests is shared with earlier tests in the collection, so only entries logged
            // after this count are checked.
            int before = _server.Requests.Count;

            Assert.Equal(_server.BasePath + "ProcessMapService.asmx", factory.ProcessMapService.Url);
            ProcessMapItemTemplate template = factory.GetTemplateById(105);
            // The second lookup must return the same object without a second request, which the
            // single GetTemplate entry logged below confirms.
            Assert.Same(template, factory.GetTemplateById(105));
            Assert.Equal("T105", Assert.IsType<SvgSymbolTemplate>(template).Name);
            // The server logs the operation name plus the raw Cookie header, so the cookie shows
            // up as name=value and the path setting does not appear.
            Assert.Equal(new[] { "GetTemplate .ASPXAUTH=ticket" }, _server.Requests.Skip(before));
            // 104 has no entry on the server, which then answers with an empty result.
            Assert.Null(factory.GetTemplateById(104));

            // The configuration selects 100 to 103, but 103 has no template on the server, so only
            // three come back.
            Assert.Equal(new[] { 100, 101, 102 }, factory.MapItemTemplates.Cast<ProcessMapItemTemplate>().Select(t => t.Id));
            Assert.Same(factory.Configuration, factory.Configuration);
            // 101 is the default template id in the fixture's translation, so this value must have
            // come from the server.
            Assert.Equal(101, factory.SymbolTranslation.DefaultTemplateId);
            Assert.Equal("/page/4", factory.GetLinkURL(4));
        }

        [Fact]
        public void SymbolImagesAreReadOverHttpOrFromDisk()
        {
            Assert.Equal(MapServer.NewSvg, DataFactory.GetSvgXmlData("new.svg"));
            // The image is requested from the ProcessMapItems folder under the base path; the log
            // entry ends with the Cookie header, hence StartsWith.
            Assert.StartsWith("/pm/ProcessMapItems/new.svg ", _server.Requests.Last());

            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pm-symbols")).FullName;
            File.WriteAllText(Path.Combine(folder, "disk.svg"), MapServer.OldSvg);
            // In server-side mode the same call reads the file from BasePath on disk instead of
            // over HTTP.
            DataFactory.IsServerSide = true;
            DataFactory.BasePath = folder;
            try
            {
                Assert.Equal(MapServer.OldSvg, DataFactory.GetSvgXmlData("disk.svg"));
            }
            finally
            {
                // Both settings are static, so they are reset even if the assertion fails, and
                // later tests fetch over HTTP again.
                DataFactory.IsServerSide = false;
                DataFactory.BasePath = null;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void PagePropertiesAreFoundWithoutCase()
        {
            RawProperty[] properties = { new RawProperty { Name = "PageName", Value = "Start" }, new RawProperty { Name = "XMLDefinition", Value = "<x/>" } };
            // Names match without regard to case: xmldefinition finds XMLDefinition.
            Assert.Equal("<x/>", DataFactory.GetPropertyValue(properties, "xmldefinition"));
            // An unknown name gives null rather than an exception.
            Assert.Null(DataFactory.GetProperty(properties, "Missing"));
        }
    }
}
