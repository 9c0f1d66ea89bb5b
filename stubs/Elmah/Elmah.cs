// Stand-in for ELMAH (error logging for ASP.NET): errors are kept as XML files in App_Data/Elmah
// (or the folder of the "elmahLogPath" app setting) and listed by the elmah.axd handler (ErrorLogPageFactory).
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace Elmah
{
    public class Error
    {
        public Error() { Time = DateTime.Now; HostName = Environment.MachineName; }

        public Error(Exception e) : this(e, HttpContext.Current) { }

        /// <summary>
        /// Captures only the exception's type, message, source and text, the host and the user;
        /// ELMAH's own Error also copies the request's server variables, query string, form and
        /// cookies.
        /// </summary>
        public Error(Exception e, HttpContext context) : this()
        {
            Exception = e;
            var baseException = e.GetBaseException();
            Type = baseException.GetType().FullName;
            Message = baseException.Message;
            Source = baseException.Source;
            Detail = e.ToString();
            // The host is the request URL's host, where ELMAH takes the server's machine name.
            if (context != null && context.Request != null) { try { HostName = context.Request.Url.Host; User = context.User?.Identity?.Name; } catch (HttpException) { } }
            if (e is HttpException http) { StatusCode = http.GetHttpCode(); WebHostHtmlMessage = http.GetHtmlErrorMessage() ?? ""; }
        }

        public Exception Exception { get; }
        public string ApplicationName { get; set; }
        public string HostName { get; set; }
        public string Type { get; set; }
        public string Source { get; set; }
        public string Message { get; set; }
        public string Detail { get; set; }
        public string User { get; set; }
        public DateTime Time { get; set; }
        public int StatusCode { get; set; }
        public string WebHostHtmlMessage { get; set; } = "";
    }

    public class ErrorLogEntry
    {
        public ErrorLogEntry(ErrorLog log, string id, Error error) { Log = log; Id = id; Error = error; }
        public ErrorLog Log { get; }
        public string Id { get; }
        public Error Error { get; }
    }

    /// <summary>The file log: one XML file per error, newest first when read.</summary>
    public class ErrorLog
    {
        private readonly string _folder;

        public ErrorLog(string folder) { _folder = folder; }

        /// <summary>
        /// Always a file log in the elmahLogPath folder or App_Data/Elmah; ELMAH builds the log its
        /// errorLog configuration section names, else an in-memory one.
        /// </summary>
        public static ErrorLog GetDefault(HttpContext context)
        {
            var folder = ConfigurationManager.AppSettings["elmahLogPath"];
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "Elmah"); // the site's App_Data, also outside a request
            return new ErrorLog(folder);
        }

        public string Log(Error error)
        {
            Directory.CreateDirectory(_folder);
            var id = Guid.NewGuid().ToString();
            new XElement("error", new XAttribute("id", id), new XAttribute("time", error.Time.ToString("o")),
                new XAttribute("host", error.HostName ?? ""), new XAttribute("type", error.Type ?? ""), new XAttribute("source", error.Source ?? ""),
                new XAttribute("user", error.User ?? ""), new XAttribute("statusCode", error.StatusCode),
                new XElement("message", error.Message ?? ""), new XElement("detail", error.Detail ?? ""), new XElement("webHostHtmlMessage", error.WebHostHtmlMessage ?? ""))
                .Save(Path.Combine(_folder, "error-" + error.Time.ToUniversalTime().ToString("yyyyMMddHHmmssfff") + "-" + id + ".xml"));
            return id;
        }

        /// <summary>Adds one page of entries (newest first) to the list and returns the number of all entries.</summary>
        public int GetErrors(int pageIndex, int pageSize, IList errorEntryList)
        {
            if (!Directory.Exists(_folder)) return 0;
            var files = Directory.GetFiles(_folder, "error-*.xml").OrderByDescending(f => f).ToList();
            foreach (var file in files.Skip(pageIndex * pageSize).Take(pageSize))
            {
                var x = XElement.Load(file);
                var error = new Error
                {
                    Time = DateTime.Parse((string)x.Attribute("time"), null, System.Globalization.DateTimeStyles.RoundtripKind),
                    HostName = (string)x.Attribute("host"), Type = (string)x.Attribute("type"), Source = (string)x.Attribute("source"),
                    User = (string)x.Attribute("user"), StatusCode = (int)x.Attribute("statusCode"),
                    Message = (string)x.Element("message"), Detail = (string)x.Element("detail"), WebHostHtmlMessage = (string)x.Element("webHostHtmlMessage"),
                };
                errorEntryList.Add(new ErrorLogEntry(this, (string)x.Attribute("id"), error));
            }
            return files.Count;
        }
    }

    public class ErrorSignal
    {
        private readonly HttpContext _context;
        private ErrorSignal(HttpContext context) { _context = context; }
        public static ErrorSignal FromCurrentContext() => new ErrorSignal(HttpContext.Current);
        /// <summary>
        /// Logs at once; ELMAH's Raise only raises an event, and its error log and mail modules do
        /// the logging.
        /// </summary>
        public void Raise(Exception e) => ErrorLog.GetDefault(_context).Log(new Error(e, _context));
    }

    /// <summary>The elmah.axd page: the newest errors as an HTML table (?page=N).</summary>
    public class ErrorLogPageFactory : IHttpHandlerFactory, IHttpHandler
    {
        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated) => this;
        public void ReleaseHandler(IHttpHandler handler) { }
        public bool IsReusable => true;

        /// <summary>
        /// Writes the list or one stored HTML message; ELMAH's handler also serves detail pages,
        /// feeds and downloads.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            int.TryParse(context.Request.QueryString["page"], out var page);
            var entries = new ArrayList();
            var total = ErrorLog.GetDefault(context).GetErrors(page, 50, entries);
            var w = context.Response.Output;
            context.Response.ContentType = "text/html";
            var html = context.Request.QueryString["html"]; // ?html=<id>: the entry's own HTML page (WebHostHtmlMessage)
            if (html != null) { foreach (ErrorLogEntry entry in entries) if (entry.Id == html) w.Write(entry.Error.WebHostHtmlMessage); return; }
            w.Write("<!DOCTYPE html><html><head><title>Error log</title></head><body><h1>Error log (" + total + ")</h1><table border=\"1\"><tr><th>Time</th><th>Host</th><th>Type</th><th>Message</th></tr>");
            foreach (ErrorLogEntry entry in entries)
                w.Write("<tr><td>" + entry.Error.Time.ToString("u") + "</td><td>" + HttpUtility.HtmlEncode(entry.Error.HostName) + "</td><td>" + HttpUtility.HtmlEncode(entry.Error.Type) + "</td><td title=\"" + HttpUtility.HtmlAttributeEncode(entry.Error.Detail) + "\">" + (string.IsNullOrEmpty(entry.Error.WebHostHtmlMessage) ? HttpUtility.HtmlEncode(entry.Error.Message) : "<a href=\"?page=" + page + "&amp;html=" + entry.Id + "\">" + HttpUtility.HtmlEncode(entry.Error.Message) + "</a>") + "</td></tr>");
            w.Write("</table>" + (total > (page + 1) * 50 ? "<a href=\"?page=" + (page + 1) + "\">Older</a>" : "") + "</body></html>");
        }
    }
}
