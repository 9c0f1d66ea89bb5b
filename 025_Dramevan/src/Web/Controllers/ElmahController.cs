/*
 * Copies diagnostic log files into the application's ELMAH error log so they appear in its viewer,
 * and offers a static helper to log a plain message there. Index reads all existing entries once,
 * adds each *.dialg file in the log folder not yet listed, and redirects to elmah.axd.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Dramevan.Web.Helpers;
using Dramevan.Web.Models;
using Dramevan.Web.ViewModel;
using Elmah;

namespace Dramevan.Web.Controllers
{
    public class ElmahController : Controller
    {
        // GET: /Elmah/Index
        public ActionResult Index()
        {
            var log = ErrorLog.GetDefault(System.Web.HttpContext.Current);
            var errorLogEnties = new System.Collections.Generic.List<ErrorLogEntry>();
            // Page 0 with a page size of int.MaxValue fetches every stored entry.
            log.GetErrors(0, int.MaxValue, errorLogEnties);
            Directory.GetFiles(SiteConfiguration.LogFilePath, "*.dialg")
                .ToList()
                .ForEach(file =>
                {
                    // If reading the creation time fails, the current UTC time is used. Any
                    // failure while adding one file is swallowed, so the remaining files are still
                    // processed.
                    DateTime creationDate = DateTime.UtcNow;

                    try
                    {
                        FileInfo fi = new FileInfo(file);
                        creationDate = fi.CreationTimeUtc;
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        AddElmahLog(file, errorLogEnties, creationDate);
                    }
                    catch (Exception)
                    {
                    }
                });

            return Redirect("~/elmah.axd");
        }

        void AddElmahLog(string file, System.Collections.Generic.List<ErrorLogEntry> errorLogEnties, DateTime timestamp)
        {
            var log = ErrorLog.GetDefault(System.Web.HttpContext.Current);
            // The entry's host name is the 36 characters just before the file's last dot. It acts
            // as the key that stops the same file being logged again on a later visit.
            string hostName = file.Substring(file.LastIndexOf('.') - 36, 36);
            if (!errorLogEnties.Any(x => x.Error.HostName == hostName))
            {
                // The HTML body links to the Log controller's Download and Show actions for this
                // file name.
                log.Log(new Error
                {
                    Message = Path.GetFileName(file),
                    Time = timestamp,
                    Type = "Dialg file",
                    HostName = hostName,
                    WebHostHtmlMessage = string.Format("<div>Download log</div><a href=\"{1}\">{0}</a></br><div>Show log</div><a href=\"{2}\">{0}</a>", Path.GetFileName(file), Url.Action("Download", "Log", new { file = Path.GetFileName(file) }), Url.Action("Show", "Log", new { file = Path.GetFileName(file) }))
                });
            }
        }

        public static void Log(string errorString)
        {
            var log = ErrorLog.GetDefault(System.Web.HttpContext.Current);
            log.Log(new Error(new Exception(errorString)));
        }
    }
}
