using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Dramevan.WebHost
{
    /// <summary>
    /// Serves an ASP.NET site in this process: an HttpListener on the address given hands each request
    /// to ASP.NET's HttpRuntime in the site's application domain. The first path segment X of a request
    /// is served by X.svc when the site has that file, so a service keeps its address without ".svc".
    /// Usage: Dramevan.WebHost.exe siteFolder [http://127.0.0.1:8080/]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var site = Path.GetFullPath(args.Length > 0 ? args[0] : ".");
            var prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:8080/";
            // Relative paths of the site's settings (logs, recordings) are taken from the site folder.
            Directory.SetCurrentDirectory(site);
            var runner = (Runner)ApplicationHost.CreateApplicationHost(typeof(Runner), "/", site);
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Serving " + site + " at " + prefix);
            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(runner, site, context));
            }
        }

        private static void Serve(Runner runner, string site, HttpListenerContext context)
        {
            Exchange exchange = null;
            try
            {
                exchange = new Exchange(context, MapService(site, context.Request.Url));
                runner.Process(exchange);
            }
            catch (Exception ex) // also a request whose connection is already gone
            {
                Console.Error.WriteLine(ex);
                if (exchange != null) exchange.Fail();
            }
        }

        /// <summary>"/X/rest?q" becomes "/X.svc/rest?q" when the site has X.svc (X in any case, as the routes it replaces matched).</summary>
        public static string MapService(string site, Uri url)
        {
            var path = url.AbsolutePath;
            var end = path.IndexOf('/', 1);
            var first = end < 0 ? path.Substring(1) : path.Substring(1, end - 1);
            var service = first.Length > 0 && first.IndexOf('.') < 0 ? Directory.GetFiles(site, "*.svc").Select(Path.GetFileName).FirstOrDefault(f => string.Equals(f, first + ".svc", StringComparison.OrdinalIgnoreCase)) : null;
            if (service != null)
                path = "/" + service + (end < 0 ? "" : path.Substring(end));
            return path + url.Query;
        }
    }

    /// <summary>One request and its response, reached from the site's application domain.</summary>
    public class Exchange : MarshalByRefObject
    {
        private readonly HttpListenerContext _context;
        private readonly MemoryStream _pending = new MemoryStream();
        private bool _started;
        private bool _ended;

        public Exchange(HttpListenerContext context, string url)
        {
            // Read now: the connection's end points are gone once the response is closed.
            var request = context.Request;
            _context = context;
            Url = url;
            Verb = request.HttpMethod;
            LocalAddress = request.LocalEndPoint.Address.ToString();
            LocalPort = request.LocalEndPoint.Port;
            RemoteAddress = request.RemoteEndPoint.Address.ToString();
            RemotePort = request.RemoteEndPoint.Port;
            Headers = request.Headers.AllKeys.Select(k => new[] { k, request.Headers[k] }).ToArray();
        }

        public override object InitializeLifetimeService()
        {
            return null; // a feed can stream for hours
        }

        public string Url { get; private set; }
        public string Verb { get; private set; }
        public string LocalAddress { get; private set; }
        public int LocalPort { get; private set; }
        public string RemoteAddress { get; private set; }
        public int RemotePort { get; private set; }
        public string[][] Headers { get; private set; }

        public byte[] Read(int size)
        {
            var buffer = new byte[size];
            int read = _context.Request.InputStream.Read(buffer, 0, size);
            Array.Resize(ref buffer, Math.Max(read, 0));
            return buffer;
        }

        public void Status(int code, string description)
        {
            _context.Response.StatusCode = code;
            _context.Response.StatusDescription = description;
        }

        public void Header(string name, string value)
        {
            var response = _context.Response;
            switch (name.ToLowerInvariant())
            {
                case "content-length": response.ContentLength64 = long.Parse(value); break;
                case "content-type": response.ContentType = value; break;
                case "transfer-encoding": case "connection": case "keep-alive": case "date": case "server": break;
                default: response.AppendHeader(name, value); break;
            }
        }

        public void Write(byte[] data)
        {
            lock (_pending) _pending.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Sends what is written so far. A response whose length is not known when its first part goes
        /// out is sent chunked; one that ends before that goes out whole, with its length.
        /// </summary>
        public void Flush(bool final)
        {
            lock (_pending)
            {
                if (_ended) return;
                var response = _context.Response;
                if (!_started)
                {
                    if (final && response.ContentLength64 == 0) response.ContentLength64 = _pending.Length;
                    else if (!final && response.ContentLength64 == 0) response.SendChunked = true;
                    _started = true;
                }
                try
                {
                    response.OutputStream.Write(_pending.GetBuffer(), 0, (int)_pending.Length);
                    response.OutputStream.Flush();
                }
                catch (Exception) { final = true; } // the client went away
                _pending.SetLength(0);
                if (final)
                {
                    _ended = true;
                    try { response.Close(); } catch (Exception) { }
                }
            }
        }

        public bool IsClientConnected
        {
            get { lock (_pending) return !_ended; }
        }

        public void Fail()
        {
            lock (_pending)
            {
                if (_ended) return;
                if (!_started) _context.Response.StatusCode = 500;
                _ended = true;
                try { _context.Response.Close(); } catch (Exception) { }
            }
        }
    }

    /// <summary>Lives in the site's application domain and runs each request through ASP.NET.</summary>
    public class Runner : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Process(Exchange exchange)
        {
            HttpRuntime.ProcessRequest(new Worker(exchange));
        }
    }

    /// <summary>ASP.NET's view of one request: its line and headers, its body read as the site asks, its response passed on as written.</summary>
    public class Worker : SimpleWorkerRequest
    {
        private readonly Exchange _exchange;
        private readonly string _path;
        private readonly string _query;
        private readonly string[][] _headers;

        public Worker(Exchange exchange) : this(exchange, exchange.Url) { }

        private Worker(Exchange exchange, string url) : base(Page(url), Query(url), TextWriter.Null)
        {
            _exchange = exchange;
            int q = url.IndexOf('?');
            _path = q < 0 ? url : url.Substring(0, q);
            _query = q < 0 ? "" : url.Substring(q + 1);
            _headers = exchange.Headers;
            // Mono's WCF ends the process on a request body without a content type, and on an empty one of XML or JSON.
            if ((GetUnknownRequestHeader("Content-Type") == null || GetUnknownRequestHeader("Content-Length") == "0") && exchange.Verb != "GET" && exchange.Verb != "HEAD")
                _headers = _headers.Where(h => !string.Equals(h[0], "Content-Type", StringComparison.OrdinalIgnoreCase)).Concat(new[] { new[] { "Content-Type", "application/octet-stream" } }).ToArray();
        }

        private static string Page(string url)
        {
            int q = url.IndexOf('?');
            return Uri.UnescapeDataString((q < 0 ? url : url.Substring(0, q)).TrimStart('/'));
        }

        private static string Query(string url)
        {
            int q = url.IndexOf('?');
            return q < 0 ? "" : url.Substring(q + 1);
        }

        public override string GetHttpVerbName() { return _exchange.Verb; }
        /// <summary>HTTP/1.0 to ASP.NET, so that Mono's response does not chunk a flushed body itself: the listener chunks it toward the client.</summary>
        public override string GetHttpVersion() { return "HTTP/1.0"; }
        public override string GetRawUrl() { return _query.Length == 0 ? _path : _path + "?" + _query; }
        public override string GetQueryString() { return _query; }
        /// <summary>The path up to its first segment with a dot (a file such as X.svc or X.ashx) is the file; the rest is path info.</summary>
        public override string GetFilePath() { return _path.Substring(0, _path.Length - GetPathInfo().Length); }
        public override string GetPathInfo()
        {
            var dot = _path.IndexOf('.');
            var end = dot < 0 ? -1 : _path.IndexOf('/', dot);
            return end < 0 ? "" : _path.Substring(end);
        }
        public override string GetUriPath() { return _path; }
        public override string GetLocalAddress() { return _exchange.LocalAddress; }
        public override int GetLocalPort() { return _exchange.LocalPort; }
        public override string GetRemoteAddress() { return _exchange.RemoteAddress; }
        public override int GetRemotePort() { return _exchange.RemotePort; }
        public override string GetServerVariable(string name) { return null; }
        public override bool IsClientConnected() { return _exchange.IsClientConnected; }

        public override string GetKnownRequestHeader(int index)
        {
            return GetUnknownRequestHeader(GetKnownRequestHeaderName(index));
        }

        public override string GetUnknownRequestHeader(string name)
        {
            foreach (var header in _headers)
                if (string.Equals(header[0], name, StringComparison.OrdinalIgnoreCase)) return header[1];
            return null;
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            return Array.FindAll(_headers, h => GetKnownRequestHeaderIndex(h[0]) < 0);
        }

        public override byte[] GetPreloadedEntityBody() { return null; }
        public override bool IsEntireEntityBodyIsPreloaded() { return false; }

        public override int ReadEntityBody(byte[] buffer, int size)
        {
            var read = _exchange.Read(size);
            Buffer.BlockCopy(read, 0, buffer, 0, read.Length);
            return read.Length;
        }

        public override void SendStatus(int statusCode, string statusDescription) { _exchange.Status(statusCode, statusDescription); }
        public override void SendKnownResponseHeader(int index, string value) { _exchange.Header(GetKnownResponseHeaderName(index), value); }
        public override void SendUnknownResponseHeader(string name, string value) { _exchange.Header(name, value); }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            if (length <= 0) return;
            var part = new byte[length];
            Buffer.BlockCopy(data, 0, part, 0, length);
            _exchange.Write(part);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                if (length < 0) length = file.Length - offset;
                file.Position = offset;
                var buffer = new byte[64 * 1024];
                int read;
                while (length > 0 && (read = file.Read(buffer, 0, (int)Math.Min(buffer.Length, length))) > 0)
                {
                    SendResponseFromMemory(buffer, read);
                    length -= read;
                }
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            throw new NotSupportedException();
        }

        /// <summary>Mono ends a request here (final) rather than in EndOfRequest.</summary>
        public override void FlushResponse(bool finalFlush) { _exchange.Flush(finalFlush); }
        public override void EndOfRequest() { _exchange.Flush(true); }
    }
}
