// Stand-in for IIS: a small web server that serves a site folder on 127.0.0.1 through System.Web.Hosting.ApplicationHost.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
    /// <summary>
    /// Usage: mono site/bin/WebHost.exe &lt;site folder&gt; &lt;port&gt;. Takes requests with an
    /// HttpListener and runs each through ASP.NET in the site's application domain; the site
    /// folder becomes the current directory, so relative paths in web.config are the site's.
    /// </summary>
    public static class Program
    {
        private static string _site;
        private static AspNetHost _host;

        public static int Main(string[] args)
        {
            _site = Path.GetFullPath(args.Length > 0 ? args[0] : "site");
            int port = args.Length > 1 ? int.Parse(args[1]) : 8080;
            Directory.SetCurrentDirectory(_site);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Serving {0} on http://127.0.0.1:{1}/", _site, port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(delegate { Serve(context); });
            }
        }

        private static void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            Request r = new Request();
            r.Method = request.HttpMethod;
            r.Path = request.Url.AbsolutePath;
            r.Query = request.Url.Query.TrimStart('?');
            r.Headers = new List<string[]>();
            foreach (string name in request.Headers.AllKeys)
            {
                r.Headers.Add(new string[] { name, request.Headers[name] });
            }
            using (MemoryStream body = new MemoryStream())
            {
                request.InputStream.CopyTo(body);
                r.Body = body.ToArray();
            }
            r.LocalPort = request.LocalEndPoint.Port;
            r.RemoteAddress = request.RemoteEndPoint.Address.ToString();

            HttpListenerResponse response = context.Response;
            try
            {
                Response result;
                try
                {
                    result = Host.Process(r);
                }
                catch (AppDomainUnloadedException)
                {
                    // The application restarted (e.g. bin or web.config changed): start it again.
                    _host = null;
                    result = Host.Process(r);
                }
                response.StatusCode = result.Status;
                response.StatusDescription = result.StatusDescription ?? "";
                // The application's Content-Length, Transfer-Encoding and connection headers are
                // dropped, and the length is set from the whole buffered body, so, unlike IIS, a
                // response never goes out chunked.
                foreach (string[] header in result.Headers)
                {
                    switch (header[0].ToLowerInvariant())
                    {
                        case "content-length":
                        case "transfer-encoding":
                        case "connection":
                        case "keep-alive":
                            break;
                        case "content-type":
                            response.ContentType = header[1];
                            break;
                        default:
                            response.Headers.Add(header[0], header[1]);
                            break;
                    }
                }
                response.ContentLength64 = result.Body.Length;
                response.OutputStream.Write(result.Body, 0, result.Body.Length);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        private static AspNetHost Host
        {
            get
            {
                AspNetHost host = _host;
                if (host == null)
                {
                    lock (typeof(Program))
                    {
                        if (_host == null)
                        {
                            _host = (AspNetHost)ApplicationHost.CreateApplicationHost(typeof(AspNetHost), "/", _site);
                        }
                        host = _host;
                    }
                }
                return host;
            }
        }
    }

    [Serializable]
    public class Request
    {
        public string Method;
        public string Path;
        public string Query;
        public List<string[]> Headers;
        public byte[] Body;
        public int LocalPort;
        public string RemoteAddress;
    }

    [Serializable]
    public class Response
    {
        public int Status = 200;
        public string StatusDescription;
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    /// <summary>
    /// Lives in the site's application domain and runs one request through HttpRuntime.
    /// </summary>
    public class AspNetHost : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public Response Process(Request request)
        {
            WorkerRequest worker = new WorkerRequest(request);
            HttpRuntime.ProcessRequest(worker);
            worker.Done.WaitOne();
            worker.Response.Body = worker.Output.ToArray();
            return worker.Response;
        }
    }

    /// <summary>
    /// Hands the request to ASP.NET and collects the response. The path is split after the first
    /// handler file (.aspx, .asmx, .svc, .ashx, .axd) into file path and path info.
    /// </summary>
    public class WorkerRequest : SimpleWorkerRequest
    {
        private readonly Request _request;
        private readonly string _filePath;
        private readonly string _pathInfo;

        public readonly Response Response = new Response();
        public readonly MemoryStream Output = new MemoryStream();
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public WorkerRequest(Request request)
            : base(request.Path.TrimStart('/'), request.Query, TextWriter.Null)
        {
            _request = request;
            // Path info is split off only after these five extensions, where IIS goes by its
            // handler mappings: /a/s.asmx/Op gives file /a/s.asmx and path info /Op, but
            // /a/p.cshtml/x stays whole.
            Match m = Regex.Match(request.Path, @"^(.*?\.(?:aspx|asmx|svc|ashx|axd))(/.*)$", RegexOptions.IgnoreCase);
            _filePath = m.Success ? m.Groups[1].Value : request.Path;
            _pathInfo = m.Success ? m.Groups[2].Value : "";
        }

        public override string GetHttpVerbName() { return _request.Method; }
        /// <summary>
        /// Always HTTP/1.1, whatever version the client sent, whereas IIS reports the request's own
        /// version.
        /// </summary>
        public override string GetHttpVersion() { return "HTTP/1.1"; }
        public override string GetUriPath() { return _request.Path; }
        public override string GetFilePath() { return _filePath; }
        public override string GetPathInfo() { return _pathInfo; }
        public override string GetFilePathTranslated() { return MapPath(_filePath); }
        public override string GetQueryString() { return _request.Query; }
        public override string GetRawUrl() { return _request.Query.Length > 0 ? _request.Path + "?" + _request.Query : _request.Path; }
        public override string GetRemoteAddress() { return _request.RemoteAddress; }
        public override string GetLocalAddress() { return "127.0.0.1"; }
        public override int GetLocalPort() { return _request.LocalPort; }
        public override string GetServerName() { return "127.0.0.1"; }

        public override string GetKnownRequestHeader(int index)
        {
            return GetHeader(GetKnownRequestHeaderName(index));
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return GetHeader(name);
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            List<string[]> unknown = new List<string[]>();
            foreach (string[] header in _request.Headers)
            {
                if (GetKnownRequestHeaderIndex(header[0]) < 0)
                {
                    unknown.Add(header);
                }
            }
            return unknown.ToArray();
        }

        private string GetHeader(string name)
        {
            foreach (string[] header in _request.Headers)
            {
                if (string.Equals(header[0], name, StringComparison.OrdinalIgnoreCase))
                {
                    return header[1];
                }
            }
            return null;
        }

        public override byte[] GetPreloadedEntityBody() { return _request.Body; }
        public override int GetPreloadedEntityBodyLength() { return _request.Body.Length; }
        public override int GetTotalEntityBodyLength() { return _request.Body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            Response.Status = statusCode;
            Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            Response.Headers.Add(new string[] { GetKnownResponseHeaderName(index), value });
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            Response.Headers.Add(new string[] { name, value });
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            Output.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = File.OpenRead(filename))
            {
                file.Seek(offset, SeekOrigin.Begin);
                byte[] buffer = new byte[length < 0 ? file.Length - offset : length];
                int read = file.Read(buffer, 0, buffer.Length);
                Output.Write(buffer, 0, read);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            // Sending from a file handle throws here, whereas IIS sends such output.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Does nothing: output is kept until the request ends and is then sent whole, whereas IIS
        /// sends flushed output to the client at once.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }

        public override void EndOfRequest()
        {
            Done.Set();
        }
    }
}
