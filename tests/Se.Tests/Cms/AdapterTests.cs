/*
 * Serves a generic handler from the shared CMS site that calls ConfigImpl and SecurityImpl inside
 * the site and writes their answers one per line, then checks those lines over HTTP. The test
 * class constructor writes the .ashx file pointing at AdapterProbe before any request, so every
 * test can fetch it. The reply's last line shows the user found for the ?user= value, a group, or
 * no user.
 */
using System.Web;
using ProcessMapCMS.CMS.Data;
using ProcessMapCMS.EPiServer5;
using Se.Tests.Server;
using Xunit;

namespace Se.Tests.Cms
{
    /// <summary>
    /// Runs the CMS adapters in the site: answers ?user= with ConfigImpl's values and the user
    /// SecurityImpl finds, one per line.
    /// </summary>
    public class AdapterProbe : IHttpHandler
    {
        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            ConfigImpl config = new ConfigImpl();
            // A null result from GetUser becomes the "no user" line, and IsUser false is written
            // as "group".
            User user = new SecurityImpl().GetUser(context.Request["user"]);
            context.Response.Write(string.Join("\n", config.HostUrl(), config.StartPageId(), config.StartPage(), config.AbsoluteEditUrl(),
                config.Translate("/ProcessMapExtension/Copy/Copy", "fallback"), config.Translate("/ProcessMapExtension/None", "fallback"),
                user == null ? "no user" : user.Name + " " + user.Email + " " + (user.IsUser ? "user" : "group")));
        }
    }

    [Collection("Cms")]
    public class AdapterTests
    {
        private readonly SiteFixture _site;

        public AdapterTests(SiteFixture site)
        {
            _site = site;
            // xUnit builds the class once per test, so this file is rewritten each time, always
            // with the same content.
            System.IO.File.WriteAllText(System.IO.Path.Combine(site.Site, "CmsAdapters.ashx"),
                "<%@ WebHandler Language=\"C#\" Class=\"Se.Tests.Cms.AdapterProbe\" %>");
        }

        [Fact]
        public void ConfigAndSecurityAnswerFromTheSiteAndItsMembershipUsers()
        {
            string host = _site.BaseUrl.TrimEnd('/');
            Assert.Equal(new[] { host, "1", "1", host + "/UI/edit/", "Copy", "fallback", "editor editor@example.com user" },
                _site.GetText("CmsAdapters.ashx?user=editor").Split('\n'));
        }

        [Fact]
        public void AUserNameThatIsARoleGivesTheGroupAndAnUnknownNameNoUser()
        {
            // A group has an empty e-mail between name and kind, which gives the double space.
            Assert.EndsWith("\nWebEditors  group", _site.GetText("CmsAdapters.ashx?user=WebEditors"));
            Assert.EndsWith("\nno user", _site.GetText("CmsAdapters.ashx?user=nobody"));
        }
    }
}
