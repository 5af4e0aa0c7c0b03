/*
 * Fake back end for the ProcessMapData test collection. The constructor fills template XML, symbol
 * files, a configuration and a symbol translation. It then starts an HttpListener on a free local
 * port and sets DataFactory.ProcessMapBasePath to that address. A background thread answers each
 * request: a request with a SOAPAction header goes to Soap, which wraps the operation result in a
 * SOAP envelope, and any other request is looked up by file name in Files. Every request is
 * appended to Requests so tests can check what was sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration;
using ProcessMapEditor.Data.V2.Conversion;
using Se.Tests.Server;
using Xunit;

namespace Se.Tests.ProcessMapEditorData
{
    /// <summary>
    /// A local HTTP endpoint that answers the map web service (SOAP) and serves the symbol images,
    /// and points DataFactory at it, for the tests of the ProcessMapData collection.
    /// </summary>
    public class MapServer : IDisposable
    {
        /// <summary>
        /// Namespace of the SOAP operations: a SOAPAction header is this prefix plus the operation
        /// name, and response elements are placed in it.
        /// </summary>
        public const string Ns = "http://www.processmap.example/ProcessMap/";

        // Version 2 symbol: body plus two text areas; version 1 symbol: a plain blue rectangle.
        public const string NewSvg =
            "<svg xmlns=\"http://www.w3.org/2000/svg\" version=\"2\" width=\"100\" height=\"50\">" +
            "<rect type=\"Element\" x=\"0\" y=\"0\" width=\"100\" height=\"50\" style=\"fill:#FF0000;frame:#000000\"/>" +
            "<rect type=\"Text\" id=\"title\" x=\"0\" y=\"0\" width=\"100\" height=\"25\" style=\"fill:#000000\"/>" +
            "<rect type=\"Text\" id=\"comment\" x=\"0\" y=\"25\" width=\"100\" height=\"25\" style=\"fill:#000000\"/></svg>";
        public const string OldSvg =
            "<svg xmlns=\"http://www.w3.org/2000/svg\" version=\"1\" width=\"100\" height=\"50\">" +
            "<rect x=\"0\" y=\"0\" width=\"100\" height=\"50\" style=\"fill:#0000FF;stroke:#000000\"/></svg>";

        /// <summary>
        /// Builds an SvgSymbolTemplate named T plus the id, using one image name for both icon and
        /// full image. It has an Up connector at the top centre and a Down connector at the bottom
        /// centre, and binds comment and title text to the rects with ids comment and title in
        /// NewSvg.
        /// </summary>
        public static string Template(int id, string svg, bool linksDisabled = false) =>
            "<ProcessMapItemTemplate xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:type=\"SvgSymbolTemplate\" " +
            $"templateId=\"{id}\" name=\"T{id}\" width=\"100\" height=\"50\" resizable=\"true\" rotate=\"true\" linksDisabled=\"{linksDisabled}\">" +
            $"<SvgIconImage imageName=\"{svg}\"/><SvgImage imageName=\"{svg}\"/>" +
            "<Connectors><ProcessMapItemConnector connectorId=\"1\" x=\"50\" y=\"0\" connectorType=\"Up\"/>" +
            "<ProcessMapItemConnector connectorId=\"2\" x=\"50\" y=\"50\" connectorType=\"Down\"/></Connectors>" +
            "<TextInfo font=\"Arial,8\" textSvgBoundsId=\"comment\"><Title><LocalizedString languageId=\"en\">Comment</LocalizedString></Title></TextInfo>" +
            "<TitleInfo font=\"Arial,8\" textSvgBoundsId=\"title\"><Title><LocalizedString languageId=\"en\">Title</LocalizedString>" +
            "<LocalizedString languageId=\"sv\">Rubrik</LocalizedString></Title></TitleInfo></ProcessMapItemTemplate>";

        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;

        public readonly string BasePath;
        /// <summary>
        /// Template XML keyed by template id, returned by GetTemplate; tests may add entries, which
        /// then stay for the rest of the collection.
        /// </summary>
        public readonly Dictionary<int, string> Templates = new Dictionary<int, string>();
        /// <summary>
        /// Symbol file contents keyed by the last segment of the request URL.
        /// </summary>
        public readonly Dictionary<string, string> Files = new Dictionary<string, string>();
        /// <summary>Operation or file path of each request, with its Cookie header.</summary>
        public readonly List<string> Requests = new List<string>();
        public readonly ProcessMapConfiguration Configuration = new ProcessMapConfiguration();
        /// <summary>
        /// Parsed once from XML: old symbol 1 is in group g with new symbols 99 and 100, old symbol
        /// 3 is in group nolinks with new symbol 102, and old symbol 2 is in no group; 101 is the
        /// overall default template.
        /// </summary>
        public readonly SymbolTranslation Translation = (SymbolTranslation)new XmlSerializer(typeof(SymbolTranslation)).Deserialize(new StringReader(
            "<SymbolTranslation defaultTemplateId=\"101\" defaultArrowStartShape=\"None\" defaultArrowEndShape=\"Triangle\">" +
            "<SymbolGroups><SymbolGroup name=\"g\" defaultTemplateId=\"101\"><OldSymbols><int>1</int></OldSymbols>" +
            "<NewSymbols><int>99</int><int>100</int></NewSymbols></SymbolGroup>" +
            "<SymbolGroup name=\"nolinks\"><OldSymbols><int>3</int></OldSymbols><NewSymbols><int>102</int></NewSymbols></SymbolGroup>" +
            "</SymbolGroups></SymbolTranslation>"));

        public MapServer()
        {
            // Ids 1 to 3 are old symbols drawn with OldSvg; 100 to 102 use NewSvg, and only 102
            // disallows links.
            Templates[1] = Template(1, "old.svg");
            Templates[2] = Template(2, "old.svg");
            Templates[3] = Template(3, "old.svg");
            Templates[100] = Template(100, "new.svg");
            Templates[101] = Template(101, "new.svg");
            Templates[102] = Template(102, "new.svg", linksDisabled: true);
            Files["old.svg"] = OldSvg;
            Files["new.svg"] = NewSvg;
            // 103 is selected but has no template entry, so a client loading every selected
            // template gets one fewer.
            Configuration.SelectedTemplates = new[] { 100, 101, 102, 103 };

            int port = SiteFixture.FreePort();
            BasePath = "http://localhost:" + port + "/pm/";
            _listener.Prefixes.Add(BasePath);
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
            // A static setting, so the server must be constructed before any test in the
            // collection uses DataFactory.
            DataFactory.ProcessMapBasePath = BasePath;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose stops the listener; returning then ends the
                // thread.
                try { context = _listener.GetContext(); } catch (Exception) { return; }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
                // After the quotes are trimmed, the namespace prefix is cut off the SOAPAction to
                // leave the operation. A file request is named by its last URL segment, so
                // /pm/ProcessMapItems/new.svg gives new.svg.
                string name = action.Length > 0 ? action.Substring(Ns.Length) : context.Request.Url.Segments[context.Request.Url.Segments.Length - 1];
                string logged = action.Length > 0 ? name : context.Request.Url.AbsolutePath;
                // Locked because tests read Requests from their own thread while this one appends;
                // with no cookies the entry is the name followed by a bare space.
                lock (Requests) Requests.Add(logged + " " + context.Request.Headers["Cookie"]);
                string reply = action.Length > 0 ? Soap(name, body) : (Files.ContainsKey(name) ? Files[name] : null);
                // An unknown operation or file gives 404 with an empty body.
                context.Response.StatusCode = reply == null ? 404 : 200;
                context.Response.ContentType = action.Length > 0 ? "text/xml; charset=utf-8" : "image/svg+xml";
                byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Soap(string operation, string body)
        {
            string result;
            switch (operation)
            {
                case "GetConfiguration": result = Serialize(Configuration, operation); break;
                case "GetSymbolTranslation": result = Serialize(Translation, operation); break;
                case "GetTemplate":
                    // The template id is pulled out of the raw SOAP body with a regex instead of
                    // parsing the request as XML.
                    int id = int.Parse(Regex.Match(body, "<templateId>(\\d+)<").Groups[1].Value);
                    // The template XML is HTML-encoded so it travels as the text of the result
                    // element rather than as child elements; an unknown id gives an empty result.
                    result = $"<{operation}Result>{(Templates.ContainsKey(id) ? WebUtility.HtmlEncode(Templates[id]) : "")}</{operation}Result>";
                    break;
                case "GetLinkURL":
                    // Echoes the requested ID into a /page/ path, so a request for 4 is answered
                    // with /page/4.
                    result = $"<{operation}Result>/page/{Regex.Match(body, "<ID>(\\d+)<").Groups[1].Value}</{operation}Result>";
                    break;
                default: return null;
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>" +
                $"<{operation}Response xmlns=\"{Ns}\">{result}</{operation}Response></soap:Body></soap:Envelope>";
        }

        private static string Serialize(object value, string operation)
        {
            // The root element is renamed to the operation name plus Result in Ns, the element the
            // client looks for inside the response.
            XmlSerializer serializer = new XmlSerializer(value.GetType(), null, new Type[0], new XmlRootAttribute(operation + "Result"), Ns);
            StringWriter writer = new StringWriter();
            // The XML declaration is omitted because the result is spliced into the envelope,
            // where a second declaration would make the document malformed.
            using (System.Xml.XmlWriter xml = System.Xml.XmlWriter.Create(writer, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                serializer.Serialize(xml, value);
            }
            return writer.ToString();
        }

        /// <summary>A chart measured in pixels, so document and image coordinates agree.</summary>
        public static MindFusion.Diagramming.WinForms.FlowChart NewChart()
        {
            MindFusion.Diagramming.WinForms.FlowChart chart = new MindFusion.Diagramming.WinForms.FlowChart();
            chart.MeasureUnit = System.Drawing.GraphicsUnit.Pixel;
            chart.DocExtents = new System.Drawing.RectangleF(0, 0, 300, 200);
            return chart;
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }

    /// <summary>
    /// xUnit creates one MapServer for all test classes marked with this collection name and passes
    /// it to their constructors. It disposes the server after the last of them and runs those
    /// classes one at a time, not in parallel.
    /// </summary>
    [CollectionDefinition("ProcessMapData")]
    public class ProcessMapDataCollection : ICollectionFixture<MapServer>
    {
    }
}
