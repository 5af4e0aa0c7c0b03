/*
 * Calls the editor's IProcessMapService against the shared running site, covering map files,
 * settings, templates, language data, page versions, URLs and forms sign-in. Each call goes
 * through the static DataFactory.Instance, and every test instance sets ProcessMapBasePath first
 * so the calls reach this site. The tests change the site's shared files and page store, and those
 * changes stay in place for any test that runs later.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration;
using ProcessMapEditor.Data.WebServices;
using Xunit;

namespace Se.Tests.WebService
{
    /// <summary>
    /// The operations of the V2 web service, called as the editor calls them: through
    /// DataFactory.Instance.ProcessMapService against the running site.
    /// </summary>
    [Collection("WebService")]
    public class ServiceTests
    {
        private readonly WebServiceSite _site;

        public ServiceTests(WebServiceSite site)
        {
            _site = site;
            DataFactory.ProcessMapBasePath = site.ExtensionUrl;
        }

        /// <summary>
        /// Read anew on each use, so it always follows the current DataFactory.Instance.
        /// </summary>
        private static IProcessMapService Service
        {
            get { return DataFactory.Instance.ProcessMapService; }
        }

        private static PageReference Page(int id, int workId = 0)
        {
            PageReference pageLink = new PageReference();
            pageLink.ID = id;
            pageLink.WorkID = workId;
            return pageLink;
        }

        [Fact]
        public void MapIsSavedAndLoadedBackAndOverwriteIsRefusedWhenAsked()
        {
            // Overwriting is allowed here, so the name asked for is the one returned.
            Assert.Equal("saved.xml", Service.SaveProcessMap("saved.xml", "<Diagram>1</Diagram>", true));
            Assert.Equal("<Diagram>1</Diagram>", Service.LoadProcessMap("saved.xml"));

            // Overwriting is refused, so the service saves under a different name and leaves
            // saved.xml as it was.
            string other = Service.SaveProcessMap("saved.xml", "<Diagram>2</Diagram>", false);

            Assert.NotEqual("saved.xml", other);
            Assert.Equal("<Diagram>1</Diagram>", File.ReadAllText(_site.MapPath("saved.xml")));
            Assert.Equal("<Diagram>2</Diagram>", Service.LoadProcessMap(other));
            // A map that does not exist loads as null rather than throwing.
            Assert.Null(Service.LoadProcessMap("none.xml"));
        }

        [Fact]
        public void MapsStayInThePluginFolderAfterARequestToTheServer()
        {
            // The server's data service (ProcessMap.EPiServerX.Common) points BaseEPiUtil's folders at its own.
            Assert.Equal(System.Net.HttpStatusCode.OK, _site.Get("sample.xml/ProcessMapImage.axd").Status);
            // The save must still land in MapFolder after the server request above.
            Service.SaveProcessMap("after.xml", "<Diagram>3</Diagram>", true);

            Assert.True(File.Exists(_site.MapPath("after.xml")));
            Assert.Equal("<Diagram>3</Diagram>", Service.LoadProcessMap("after.xml"));
        }

        [Fact]
        public void SettingsTranslationTemplateAndLanguageComeFromTheSiteFiles()
        {
            // Writes the settings file straight into the site's folder; the service reads it back
            // on the next call.
            ProcessMapConfiguration settings = new ProcessMapConfiguration(_site.MapPath(ProcessMapConfiguration.ConfigurationFileName));
            settings.GridSize = 17;
            settings.SelectedTemplates = new[] { 101, 100 };
            settings.SaveToXmlFile();

            ProcessMapConfiguration served = Service.GetConfiguration();
            Assert.Equal(17, served.GridSize);
            Assert.Equal(new[] { 101, 100 }, served.SelectedTemplates);

            Assert.Equal((100, "Arrow"), (Service.GetSymbolTranslation().DefaultTemplateId, Service.GetSymbolTranslation().DefaultArrowEndShape));

            ProcessMapItemTemplate template = Service.GetTemplate(101);
            Assert.Equal((101, "Start and end"), (template.Id, template.Name));
            // An unknown template id gives null.
            Assert.Null(Service.GetTemplate(999));

            XmlDocument language = new XmlDocument();
            language.LoadXml(Service.GetLanguageData("en"));
            Assert.Equal("Width", language.SelectSingleNode("/languages/language[@id='EN']/ProcessMapExtension/ProcessMapEditor/Properties/Symbols/Width").InnerText);
            // A language name that climbs out of the folder is refused with null.
            Assert.Null(Service.GetLanguageData("../web"));
            Assert.Equal("en", Service.GetContextLanguage());
        }

        [Fact]
        public void PageIsReadChangedAndSavedAsAWorkVersionThenPublishedAndRenamedInANewOne()
        {
            RawPage page = Service.GetPage(Page(40));
            Assert.Equal("Draft", DataFactory.GetPropertyValue(page.Property, "PageName"));
            RawProperty map = DataFactory.GetProperty(page.Property, "XMLDefinition");
            Assert.Equal("draft.xml", map.Value);
            map.Value = "changed.xml";
            map.IsModified = true;

            // ForceCurrentVersion keeps the page id and stores the change in a new work version,
            // so the published version still holds draft.xml.
            PageReference saved = Service.Save(page, SaveAction.ForceCurrentVersion);

            Assert.Equal(40, saved.ID);
            Assert.NotEqual(0, saved.WorkID);
            Assert.Equal("changed.xml", DataFactory.GetPropertyValue(Service.GetPage(saved).Property, "XMLDefinition"));
            Assert.Equal("draft.xml", DataFactory.GetPropertyValue(Service.GetPage(Page(40)).Property, "XMLDefinition"));

            // Publishing returns the published reference (WorkID 0), and from then on page 40
            // reads as changed.xml.
            Assert.Equal(0, Service.Save(Service.GetPage(saved), SaveAction.Publish).WorkID);
            Assert.Equal("changed.xml", DataFactory.GetPropertyValue(Service.GetPage(Page(40)).Property, "XMLDefinition"));

            page = Service.GetPage(Page(40));
            RawProperty name = DataFactory.GetProperty(page.Property, "PageName");
            name.Value = "Renamed draft";
            name.IsModified = true;
            // The renamed page is read back through the reference that the save returned.
            Assert.Equal("Renamed draft", DataFactory.GetPropertyValue(Service.GetPage(Service.Save(page, SaveAction.ForceCurrentVersion)).Property, "PageName"));
        }

        [Fact]
        public void ChildrenLinkAndEditUrlsComeFromThePageStore()
        {
            Assert.Equal(new[] { "Ordering", "Old process", "Draft" },
                Service.GetChildren(Page(1)).Select(p => DataFactory.GetPropertyValue(p.Property, "PageName")));
            Assert.Equal("/Templates/ProcessMapPage.aspx?id=30&epslanguage=en", Service.GetLinkURL(Page(30)));
            Assert.Equal(_site.BaseUrl + "UI/edit/", Service.GetEditURL());
            // An unknown page throws, and the message names its id.
            Assert.Contains("No page 99", Assert.ThrowsAny<Exception>(() => Service.GetPage(Page(99))).Message);
        }

        [Fact]
        public void UserIsTheOneOfTheFormsCookie()
        {
            // With no cookie set the user is anonymous with an empty name, but the authentication
            // type is already Forms.
            Assert.Equal((false, "", "Forms"), (Service.IsCurrentUserAuthenticated(), Service.GetCurrentUserName(), Service.GetAuthenticationType()));

            string cookie = _site.Get("SignIn.ashx?user=editor").Headers["Set-Cookie"];
            // Takes the first name=value pair before ';' and splits only at the first '=', so any
            // '=' inside the value stays in it.
            string[] nameAndValue = cookie.Substring(0, cookie.IndexOf(';')).Split(new[] { '=' }, 2);
            DataFactory.Instance.FormsAuthenticateCookieName = nameAndValue[0];
            DataFactory.Instance.FormsAuthenticateCookieValue = nameAndValue[1];
            // DataFactory.Instance is shared by the whole run, so the cookie is cleared in
            // finally; otherwise later tests would run signed in.
            try
            {
                Assert.Equal((true, "editor", "Forms"), (Service.IsCurrentUserAuthenticated(), Service.GetCurrentUserName(), Service.GetAuthenticationType()));
            }
            finally
            {
                DataFactory.Instance.FormsAuthenticateCookieName = null;
                DataFactory.Instance.FormsAuthenticateCookieValue = null;
            }
        }
    }
}
