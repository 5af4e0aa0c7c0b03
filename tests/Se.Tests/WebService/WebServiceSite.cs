using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Xml;
using MindFusion.Diagramming.WinForms;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.V2;
using Se.Tests.Server;
using Xunit;
using V2Map = ProcessMapEditor.Data.V2.ProcessMap;

namespace Se.Tests.WebService
{
    /// <summary>
    /// A site copy (SiteFixture) with a page store and maps of its own: page 30 (map links.xml,
    /// edited by "editor", owned by "admin") and its child 31 (the same map, edited by the unknown
    /// "ghost") are map pages, 32 holds an old-format map and 40 is of a type the jobs skip.
    /// Mail goes to an SMTP sink (Debian's python3-aiosmtpd) that the fixture starts.
    /// </summary>
    public class WebServiceSite : SiteFixture, IDisposable
    {
        public const string MapFolder = "Extensions/ProcessMapExtension/ProcessMapData/ProcessMap_XMLDefinitions";
        public const string Responsible = "webmaster@example.com";
        public const string SymbolTitle = "Check stock";
        private const string Property = "Se.Beldavia.EPiServer.Extensions.ProcessMapExtension.PropertyProcessMap, Se.Beldavia.EPiServer";

        /// <summary>
        /// Item 1 uses the old template 1 (written beside the site's templates, and not translated),
        /// items 2 and 3 the site's old templates 2 and 3; item 1 links to page 31 and to a document.
        /// </summary>
        public const string OldMap = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<ProcessMap xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><MapItems>" +
            "<ProcessMapItem xsi:type=\"SvgSymbolMapItem\" processMapItemId=\"1\" templateId=\"1\" x=\"10\" y=\"20\" width=\"100\" height=\"50\" childProcessId=\"31\" childProcessTarget=\"_self\">" +
            "<Documents><DocumentLink name=\"Spec\" urlLink=\"/Extensions/ProcessMapExtension/ProcessMapItems/process.svg\" documentType=\"Pdf\" target=\"_blank\"/></Documents>" +
            "<Connectors><ProcessMapItemConnector connectorId=\"1\" connectorType=\"Down\"/></Connectors><Title>Start</Title></ProcessMapItem>" +
            "<ProcessMapItem xsi:type=\"SvgSymbolMapItem\" processMapItemId=\"2\" templateId=\"2\" x=\"10\" y=\"120\" width=\"100\" height=\"50\">" +
            "<Connectors><ProcessMapItemConnector connectorId=\"1\" connectorType=\"Up\"/></Connectors><Title>End</Title></ProcessMapItem>" +
            "<ProcessMapItem xsi:type=\"SvgSymbolMapItem\" processMapItemId=\"3\" templateId=\"3\" x=\"120\" y=\"120\" width=\"100\" height=\"50\"><Title>Order form</Title></ProcessMapItem></MapItems>" +
            "<ConnectorLines><ConnectorLine connectorLineId=\"1\" startProcessMapItemId=\"1\" startProcessMapItemConnectorId=\"1\" stopProcessMapItemId=\"2\" " +
            "stopProcessMapItemConnectorId=\"1\" x=\"60\" y=\"70\" startDirection=\"Down\"><Segments><ConnectorLineSegment length=\"50\" segmentEndPoint=\"End\"/>" +
            "</Segments></ConnectorLine></ConnectorLines></ProcessMap>";

        private readonly Process _sink;
        private readonly int _smtpPort;
        private readonly StringBuilder _mail = new StringBuilder();

        public WebServiceSite() : this(false)
        {
        }

        protected WebServiceSite(bool reportOnly)
        {
            // The settings are written before the first request, so the site's application does not
            // restart (and unload a domain) on the change.
            int port = _smtpPort = FreePort();
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(Site, "web.config"));
            Setting(config, "ProcessMapPageTypeIDs", "2");
            Setting(config, "SendBrokenLinkReportsToEditor", "true");
            Setting(config, "BrokenLinksResponsibleMailAddress", Responsible);
            Setting(config, "BrokenLinksAdditionalMailRecieverProperty", "MapOwner");
            Setting(config, "ProcessMapConverterResponsibleMailAddress", Responsible);
            Setting(config, "ProcessMapConverterReportOnly", reportOnly ? "true" : "false");
            ((XmlElement)config.SelectSingleNode("/configuration/system.net/mailSettings/smtp/network")).SetAttribute("port", port.ToString());
            config.Save(Path.Combine(Site, "web.config"));

            File.WriteAllText(Path.Combine(Site, "App_Data", "Pages.xml"),
                "<pageStore><languages><language id=\"en\" /><language id=\"sv\" /></languages><pageTypes>" +
                "<pageType id=\"1\" file=\"~/Templates/ProcessMapPage.aspx\" />" +
                "<pageType id=\"2\" file=\"~/Templates/ProcessMapPage.aspx\"><property name=\"XMLDefinition\" type=\"" + Property + "\" /><property name=\"MapOwner\" type=\"LongString\" /></pageType>" +
                "<pageType id=\"3\" file=\"~/Templates/ProcessMapPage.aspx\"><property name=\"XMLDefinition\" type=\"" + Property + "\" /></pageType></pageTypes><pages>" +
                "<page id=\"1\" type=\"1\"><version language=\"en\" name=\"Start\" published=\"true\" /></page>" +
                "<page id=\"30\" parent=\"1\" type=\"2\"><version language=\"en\" name=\"Ordering\" published=\"true\" changedBy=\"editor\">" +
                "<value name=\"XMLDefinition\">links.xml</value><value name=\"MapOwner\">admin</value></version></page>" +
                "<page id=\"31\" parent=\"30\" type=\"2\"><version language=\"en\" name=\"Delivery\" published=\"true\" changedBy=\"ghost\"><value name=\"XMLDefinition\">links.xml</value></version></page>" +
                "<page id=\"32\" parent=\"1\" type=\"2\"><version language=\"en\" name=\"Old process\" published=\"true\" changedBy=\"editor\"><value name=\"XMLDefinition\">old.xml</value></version></page>" +
                "<page id=\"40\" parent=\"1\" type=\"3\"><version language=\"en\" name=\"Draft\" published=\"true\" changedBy=\"editor\"><value name=\"XMLDefinition\">draft.xml</value></version></page>" +
                "</pages></pageStore>");

            // Per map page: one good and one missing page, symbol (relative and on 127.0.0.1) and file,
            // all on one symbol titled SymbolTitle, saved as the editor saves it.
            File.WriteAllText(Path.Combine(Site, "App_Data", "present.txt"), "");
            DataFactory.ProcessMapBasePath = ExtensionUrl;
            FlowChart chart = new FlowChart();
            ProcessItem symbol = new ProcessItem(chart, DataFactory.Instance.ProcessMapService.GetTemplate(100), new PointF(10, 10));
            symbol.TitleText = SymbolTitle;
            symbol.Links = new ProcessItemLinks {
                Link("/Templates/ProcessMapPage.aspx?id=31"), Link("/Templates/ProcessMapPage.aspx?id=99"),
                Link("/Extensions/ProcessMapExtension/ProcessMapItems/process.svg"), Link(BaseUrl + "Extensions/ProcessMapExtension/ProcessMapItems/none.svg"),
                Link(new Uri(Path.Combine(Site, "App_Data", "present.txt")).AbsoluteUri), Link(new Uri(Path.Combine(Site, "App_Data", "absent.txt")).AbsoluteUri) };
            DataFactory.Instance.ProcessMapService.SaveProcessMap("links.xml", new V2Map(chart).SaveMap(), true);
            File.WriteAllText(Path.Combine(Site, MapFolder, "old.xml"), OldMap);
            string items = Path.Combine(Site, "Extensions", "ProcessMapExtension", "ProcessMapItems");
            File.WriteAllText(Path.Combine(items, "old.svg"), "<svg xmlns=\"http://www.w3.org/2000/svg\" version=\"1\" width=\"100\" height=\"50\">" +
                "<rect x=\"0\" y=\"0\" width=\"100\" height=\"50\" style=\"fill:#0000FF;stroke:#000000\"/></svg>");
            File.WriteAllText(Path.Combine(items, "1_old.xml"), "<ProcessMapItemTemplate xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
                "xsi:type=\"SvgSymbolTemplate\" templateId=\"1\" name=\"Old 1\" width=\"100\" height=\"50\" resizable=\"true\" rotate=\"true\" linksDisabled=\"false\">" +
                "<SvgIconImage imageName=\"old.svg\"/><SvgImage imageName=\"old.svg\"/><Connectors>" +
                "<ProcessMapItemConnector connectorId=\"1\" x=\"50\" y=\"0\" connectorType=\"Up\"/><ProcessMapItemConnector connectorId=\"2\" x=\"50\" y=\"50\" connectorType=\"Down\"/>" +
                "</Connectors></ProcessMapItemTemplate>");
            File.WriteAllText(Path.Combine(Site, "SignIn.ashx"), "<%@ WebHandler Language=\"C#\" Class=\"Se.Tests.WebService.SignIn\" %>");

            ProcessStartInfo start = new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:" + port);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            _sink = Process.Start(start);
            _sink.OutputDataReceived += (sender, e) => { lock (_mail) { _mail.AppendLine(e.Data); } };
            _sink.BeginOutputReadLine();
            for (int tries = 0; ; tries++)
            {
                Assert.False(_sink.HasExited || tries > 600, "The SMTP sink (Debian's python3-aiosmtpd) did not start.");
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public string ExtensionUrl
        {
            get { return BaseUrl + Extension; }
        }

        private static ProcessItemLink Link(string url)
        {
            return new ProcessItemLink("link", "|_blank|||link|||" + url, DocumentTypes.EPiPage);
        }

        private static void Setting(XmlDocument config, string key, string value)
        {
            XmlElement section = (XmlElement)config.SelectSingleNode("/configuration/se.beldavia.epiServer.extensions/processMapExtension");
            XmlElement add = (XmlElement)section.SelectSingleNode("add[@key='" + key + "']");
            if (add == null)
            {
                add = (XmlElement)section.AppendChild(config.CreateElement("add"));
                add.SetAttribute("key", key);
            }
            add.SetAttribute("value", value);
        }

        public string MapPath(string name)
        {
            return Path.Combine(Site, MapFolder, name);
        }

        /// <summary>
        /// Runs the scheduled job from the stand-in's job list and returns the text it returned.
        /// </summary>
        public string Run(string job)
        {
            string page = GetText("UI/admin/default.aspx?run=" + HttpUtility.UrlEncode(job));
            System.Text.RegularExpressions.Match result = System.Text.RegularExpressions.Regex.Match(page, "<p id=\"(result|error)\">([^<]*)</p>");
            Assert.True(result.Success, page);
            return HttpUtility.HtmlDecode(result.Groups[2].Value);
        }

        /// <summary>
        /// The one report file the job wrote into its output folder.
        /// </summary>
        public string Report(string folder)
        {
            return File.ReadAllText(Directory.GetFiles(Path.Combine(Site, "App_Data", folder), "*.html").Single());
        }

        /// <summary>
        /// The mails with that subject that the sink got, each with its headers. The sink prints
        /// mails in the order they come, so once a mail sent now is printed, so are all that a job
        /// sent before.
        /// </summary>
        public string[] Mails(string subject)
        {
            string marker = Guid.NewGuid().ToString("N");
            new SmtpClient("127.0.0.1", _smtpPort).Send(Responsible, Responsible, marker, "");
            for (int tries = 0; tries < 600 && Received(marker).Length == 0; tries++)
            {
                Thread.Sleep(100);
            }
            return Received(subject);
        }

        private string[] Received(string subject)
        {
            lock (_mail)
            {
                return _mail.ToString().Split(new[] { "---------- MESSAGE FOLLOWS ----------" }, StringSplitOptions.None)
                    .Where(m => m.Contains("\nSubject: " + subject + "\n") && m.Contains("------------ END MESSAGE ------------")).ToArray();
            }
        }

        public new void Dispose()
        {
            if (!_sink.HasExited)
            {
                _sink.Kill();
                _sink.WaitForExit();
            }
            base.Dispose();
        }
    }

    /// <summary>
    /// The same site with the converter in report-only mode, as the site ships.
    /// </summary>
    public class ReportOnlySite : WebServiceSite
    {
        public ReportOnlySite() : base(true)
        {
        }
    }

    /// <summary>
    /// Signs the ?user= in with the forms cookie.
    /// </summary>
    public class SignIn : IHttpHandler
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            FormsAuthentication.SetAuthCookie(context.Request.QueryString["user"], false);
        }
    }

    /// <summary>
    /// One site for the collection; its tests run alone, since DataFactory.Instance (which they
    /// point at the site) is one for the whole test run.
    /// </summary>
    [CollectionDefinition("WebService", DisableParallelization = true)]
    public class WebServiceCollection : ICollectionFixture<WebServiceSite>
    {
    }
}
