/*
 * Starts the site as a separate web host process and gives tests simple HTTP and SOAP calls
 * against it. The constructor copies site/ to a fresh temporary folder, puts this test assembly
 * into its bin and rewrites web.config to register TestLinkPlugin. It then launches WebHost.exe
 * under mono on a free loopback port and waits for the host's first output line. Get, GetText and
 * Soap all go through Send, which turns every HTTP status into a Reply. Through SiteCollection one
 * instance serves every class marked [Collection("Site")], and Dispose stops the host and deletes
 * the copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using Xunit;

namespace Se.Tests.Server
{
    /// <summary>
    /// Runs a copy of the repository's site/ (its bin filled by the build) in stubs/WebHost on a free
    /// loopback port. The copy keeps the tests' writes out of the repository and names the test's
    /// link plug-in in its web.config.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        /// <summary>
        /// Path prefix, with a trailing slash, under which the extension's pages and handlers are
        /// reached; callers append a relative path to it.
        /// </summary>
        public const string Extension = "Extensions/ProcessMapExtension/";
        /// <summary>
        /// XML namespace of the SOAP service, used for the operation element, the SOAPAction header
        /// and the lookup of the Result element.
        /// </summary>
        private const string ServiceNamespace = "http://vendor.example/ProcessMap/v3/ProcessMapService/";
        private readonly Process _host;

        public string Site { get; private set; }
        public string BaseUrl { get; private set; }

        public SiteFixture()
        {
            // SourceFile gives this file's path as it was compiled, in tests/Se.Tests/Server, so
            // three levels up is the repository root; this works only where the source tree is
            // present at that path.
            string repository = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", ".."));
            // A GUID in N form, 32 hex digits, keeps separate runs from sharing a folder.
            Site = Path.Combine(Path.GetTempPath(), "pmsite-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(repository, "site"), Site);
            // The copy lets the host load the plug-in type that web.config names from Se.Tests.
            File.Copy(typeof(SiteFixture).Assembly.Location, Path.Combine(Site, "bin", "Se.Tests.dll"));
            string config = Path.Combine(Site, "web.config");
            // Only an exact <linkPlugins /> element is replaced; if it is absent, web.config stays
            // as it was and no plug-in is registered.
            File.WriteAllText(config, File.ReadAllText(config).Replace("<linkPlugins />",
                "<linkPlugins><add type=\"Se.Tests.Server.TestLinkPlugin, Se.Tests\" /></linkPlugins>"));

            int port = FreePort();
            BaseUrl = "http://127.0.0.1:" + port + "/";

            // The paths are quoted so that spaces in the temp folder survive; the host gets the
            // site folder and the port as its arguments.
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\" {2}", Path.Combine(Site, "bin", "WebHost.exe"), Site, port));
            start.UseShellExecute = false;
            // Redirected output lets the constructor read the host's start line.
            start.RedirectStandardOutput = true;
            _host = Process.Start(start);
            // Blocks until the host writes its first line; null means the output ended, as when
            // the host exits before serving.
            string line = _host.StandardOutput.ReadLine();
            Assert.True(line != null && line.StartsWith("Serving"), "The host did not start: " + line);
        }

        /// <summary>
        /// A loopback port that nothing listens on now.
        /// </summary>
        internal static int FreePort()
        {
            // Port 0 asks the system for any free port, and the listener is stopped again so the
            // host can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// CallerFilePath fills in the calling source file's path at compile time, which is this
        /// file, since only the constructor calls it.
        /// </summary>
        private static string SourceFile([CallerFilePath] string path = null)
        {
            return path;
        }

        public void Dispose()
        {
            if (!_host.HasExited)
            {
                // WaitForExit after Kill lets the process release its files before the folder is
                // deleted.
                _host.Kill();
                _host.WaitForExit();
            }
            // The recursive delete removes everything the tests wrote into the copy.
            Directory.Delete(Site, true);
        }

        public string DataPath(string name)
        {
            return Path.Combine(Site, "App_Data", "ProcessMaps", name);
        }

        /// <summary>
        /// Sends a GET without following redirects; any status comes back as a reply.
        /// </summary>
        public Reply Get(string path)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BaseUrl + path);
            // Redirects are not followed, so tests can check 302 replies and their Location
            // header.
            request.AllowAutoRedirect = false;
            request.Timeout = 120000;
            return Send(request);
        }

        public string GetText(string path)
        {
            Reply reply = Get(path);
            Assert.Equal(HttpStatusCode.OK, reply.Status);
            return reply.Text;
        }

        private static Reply Send(HttpWebRequest request)
        {
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                // A WebException without a response means no HTTP reply came at all, as on a
                // timeout or a refused connection, so it is rethrown.
                if (ex.Response == null)
                {
                    throw;
                }
                // For 4xx and 5xx statuses HttpWebRequest throws, but the exception carries the
                // response, which is then read like a success.
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            using (MemoryStream body = new MemoryStream())
            {
                // The body is copied out before the response is disposed, so the Reply stays
                // usable afterwards.
                response.GetResponseStream().CopyTo(body);
                return new Reply { Status = response.StatusCode, ContentType = response.ContentType, Headers = response.Headers, Body = body.ToArray() };
            }
        }

        /// <summary>
        /// Calls an operation of the SOAP service with the given parameter elements and returns its
        /// Result element (null for a void operation); a SOAP fault throws with the fault text.
        /// </summary>
        public XmlElement Soap(string operation, string parameters = "")
        {
            // Parameters are inserted as raw XML, so text values must be escaped first, for
            // example with Escape.
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><" +
                operation + " xmlns=\"" + ServiceNamespace + "\">" + parameters + "</" + operation + "></soap:Body></soap:Envelope>";
            // The SOAP endpoint lives under ProcessMapServer, not under the Extension path.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BaseUrl + "Extensions/ProcessMapServer/ProcessMapService.asmx");
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            // SOAPAction is the namespace plus the operation name, in quotes.
            request.Headers.Add("SOAPAction", "\"" + ServiceNamespace + operation + "\"");
            request.Timeout = 120000;
            byte[] body = Encoding.UTF8.GetBytes(envelope);
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            Reply reply = Send(request);
            if (reply.Status != HttpStatusCode.OK)
            {
                // Any status other than 200, such as a 500 carrying a SOAP fault, throws with the
                // reply text.
                throw new InvalidOperationException(reply.Text);
            }
            XmlDocument document = new XmlDocument();
            document.LoadXml(reply.Text);
            XmlNamespaceManager ns = new XmlNamespaceManager(document.NameTable);
            ns.AddNamespace("s", ServiceNamespace);
            // The result element is searched for anywhere in the document, for example PingResult
            // for Ping; if the reply has none, as for a void operation, the result is null.
            return (XmlElement)document.SelectSingleNode("//s:" + operation + "Result", ns);
        }

        public static string Escape(string text)
        {
            // Replaces <, >, &, quote and apostrophe with XML entities so the text can sit inside
            // an element.
            return System.Security.SecurityElement.Escape(text);
        }

        /// <summary>
        /// Copies files first and then each subfolder recursively; File.Copy without overwrite
        /// throws on an existing target, which the fresh folder avoids.
        /// </summary>
        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string directory in Directory.GetDirectories(from))
            {
                Copy(directory, Path.Combine(to, Path.GetFileName(directory)));
            }
        }
    }

    public class Reply
    {
        /// <summary>
        /// Plain fields filled by Send, with Body holding the whole response.
        /// </summary>
        public HttpStatusCode Status;
        public string ContentType;
        public WebHeaderCollection Headers;
        public byte[] Body;

        public string Text
        {
            // Always decoded as UTF-8, whatever charset the content type names.
            get { return Encoding.UTF8.GetString(Body); }
        }
    }

    /// <summary>
    /// xUnit makes one SiteFixture for all test classes in the Site collection, passes it to their
    /// constructors and runs those classes one after another, so they share the host and its data.
    /// </summary>
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }
}
