using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.Mvc;
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using Dramevan.Web.Helpers;
using Dramevan.Web.ViewModel;

namespace Dramevan.Web.Controllers
{
    /// <summary>
    /// Controls the import of ssx files
    /// </summary>
    public class SsxImportController : Controller
    {
        private IUnitOfWork _unitOfWork;

        /// <summary>
        /// UploadFile compares each incoming filename against this list and redirects on a repeat.
        /// </summary>
        private List<UploadedFile> Uploads = new List<UploadedFile>();

        public SsxImportController(IUnitOfWork unitOfWork) {
            _unitOfWork = unitOfWork;
        }

        

        /// <summary>
        /// The default action for this controller
        /// </summary>
        /// <returns>The view that allows the user to upload an ssx file</returns>
        public ActionResult Index()
        {
            
            // Browsers with the File API get the upload view, and all others get the fallback
            // view.
            if(BrowserSupportsFileApi()) {
                return View("SsxUpload");
            } else {
                return View("SsxUploadNoFileApi");
            }
        }

        /// <summary>
        /// Determines whether or not the browser supports the file API
        /// </summary>
        /// <returns>True if the browser supports the file API; otherwise, false</returns>
        private bool BrowserSupportsFileApi()
        {
            var type = Request.Browser.Type.ToLowerInvariant();
            var majorVersion = Request.Browser.MajorVersion;
            var minorVersion = Request.Browser.MinorVersion;

            bool browserSupportsFileApi = true;

            // Each line fails the check only for the named browser below the given version, and
            // unknown browsers pass. Example: Firefox 3.5 fails and 3.6 passes. Opera 11.0 fails
            // and 11.1 passes.
            browserSupportsFileApi &= !type.Contains("ie") || majorVersion >= 10;
            browserSupportsFileApi &= !type.Contains("firefox") || (majorVersion >= 3 && !(majorVersion == 3 && minorVersion < 6));
            browserSupportsFileApi &= !type.Contains("chrome") || majorVersion >= 13;
            browserSupportsFileApi &= !type.Contains("safari") || majorVersion >= 6;
            browserSupportsFileApi &= !type.Contains("opera") || (majorVersion >= 11 && !(majorVersion == 11 && minorVersion < 1));

            return browserSupportsFileApi;
        }

        /// <summary>
        /// Handles an import
        /// </summary>
        /// <returns>RedirectToAction("Index")</returns>
        [HttpPost]
        public ActionResult UploadFile()
        {
            // Filename is null when the request carries neither a posted file nor a body.
            UploadedFile file = RetrieveFileFromRequest();

            // It seems that when certain exceptions occur in the import process, ASP.Net will attempt to call this action twice.
            // The RedirectToAction() stops this with a 302 (redirect) response. This is a workaround.
            if (file.Filename == null || Uploads.Any(f => f.Filename.Equals(file.Filename)))
                return RedirectToAction("Index");

            // Recorded before the write, so a later upload with the same name handled by this
            // instance is rejected.
            Uploads.Add(file);

            string upload = Server.MapPath("~/App_Data/uploads");
            Directory.CreateDirectory(upload);

            // Path.GetFileName keeps only the name part, so the file always lands in
            // App_Data/uploads. FileMode.Create overwrites a file with the same name.
            string ssxFileName = Path.Combine(upload, Path.GetFileName(file.Filename));
            using(FileStream f = new FileStream(ssxFileName, FileMode.Create, FileAccess.Write)) {
                f.Write(file.Contents, 0, file.Contents.Length);
            }
            string wd = SiteConfiguration.WorkingDirectory(_unitOfWork);
            
            // Extracts into the configured working directory, and the returned folder is what
            // ExaminePath scans.
            string dir = SsxHelper.Extract(ssxFileName, "", wd);
            IDictionary<Guid, SimulationFileStructure> dramevanPaths = FileSystem.ExaminePath(dir);
            IDictionary<Guid, SimActivity> activities = SimFilesToActivities(dramevanPaths);

            SimViewInstallation si = new SimViewInstallation(Server.MapPath("~/"));
            DbAdapter dba = new DbAdapter(si);

            // Counters for added, path-updated, other and deleted-folder simulations.
            int i = 0, j = 0, k = 0, l = 0;
            foreach(var item in activities) {
                DbAdapter.SimulationStatus ss = dba.SimStatus(item);
                // A new simulation is added, and UpdateHardwareIds then applies the AddSimulation
                // result to its simulation file.
                if(ss == DbAdapter.SimulationStatus.NotExists) {
                    var result = dba.AddSimulation(item.Key, item.Value, dramevanPaths[item.Key]);
                    var xmlsim = new XmlSimulation(dramevanPaths[item.Key].SimFile);
                    xmlsim.UpdateHardwareIds(result);
                    i++;
                }
                else if(ss == DbAdapter.SimulationStatus.ExistsFilesMissing) {
                    dba.UpdateSimulationFilePaths(item.Key, item.Value, dramevanPaths[item.Key]);
                    j++;
                }
                else if(ss == DbAdapter.SimulationStatus.NotExistsButHasDramevan) {
                    if(!string.IsNullOrEmpty(dir)) {
                        Directory.Delete(Path.GetDirectoryName(dramevanPaths[item.Key].SimFile), true);
                        l++;
                    }
                }
                else
                    k++;
            }
            return RedirectToAction("Index");
        }

        /// <summary>
        /// Retrieves the uploaded file from the HTTP request
        /// </summary>
        /// <returns></returns>
        private UploadedFile RetrieveFileFromRequest()
        {
            // All three stay null when the request has no file and no body.
            string filename = null;
            string contentType = null;
            byte[] contents = null;

            // Multipart posts fill Request.Files. File API uploads send the raw body, with the
            // name and type in the X-File-Name and X-File-Type headers.
            if(Request.Files.Count > 0) {
                // it's likely that the browser does not support the File API
                var file = Request.Files[0];
                contents = new Byte[file.ContentLength];
                file.InputStream.Read(contents, 0, file.ContentLength);
                contentType = file.ContentType;
                filename = file.FileName;
            } else if(Request.ContentLength > 0) {
                // the browser supports the File API
                contents = new Byte[Request.ContentLength];
                Request.InputStream.Read(contents, 0, Request.ContentLength);
                filename = Request.Headers["X-File-Name"];
                contentType = Request.Headers["X-File-Type"];
            }

            return new UploadedFile() {
                Filename = filename,
                ContentType = contentType,
                FileSize = contents != null ? contents.Length : 0,
                Contents = contents
            };
        }

        /// <summary>
        /// Keeps only entries that have a sim file whose activity passes VerifyIntegrity. Keys come
        /// from another dictionary, so Add never meets a duplicate.
        /// </summary>
        private IDictionary<Guid, SimActivity> SimFilesToActivities(IDictionary<Guid, SimulationFileStructure> simFileStructures)
        {
            IDictionary<Guid, SimActivity> dict = new Dictionary<Guid, SimActivity>();
            foreach(var item in simFileStructures) {
                if(item.Value != null && !string.IsNullOrEmpty(item.Value.SimFile)) {
                    XmlSimulation xmlSim = new XmlSimulation(item.Value.SimFile);
                    SimActivity activity = xmlSim.SimActivity;
                    if(activity != null && XmlSimulation.VerifyIntegrity(activity, item.Value)) {
                        dict.Add(new KeyValuePair<Guid, SimActivity>(item.Key, activity));
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// A class that represents an uploaded file record in HTTP
        /// </summary>
        public class UploadedFile
        {
            /// <summary>
            /// The size of the file, in bytes
            /// </summary>
            public int FileSize { get; set; }

            /// <summary>
            /// The filename
            /// </summary>
            public string Filename { get; set; }

            /// <summary>
            /// The content type of the file
            /// </summary>
            public string ContentType { get; set; }

            /// <summary>
            /// The bytes in the file
            /// </summary>
            public byte[] Contents { get; set; }
        }
    }
}
