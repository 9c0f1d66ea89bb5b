/*
 * Serves the simulation pages and actions: paged and searched lists of active simulations,
 * details, a check that stored files are still on disk, deletion through CleanupHandler, favorite
 * toggling, share links, snapshots and exports. Every data read goes through the injected unit of
 * work. Export takes two requests. The POST Export stores a ResponseWorker in the static _workers
 * dictionary under a new session id, which is sent back in a "Session-id" header. For a device
 * export it also builds the MOV while a timer sends keep-alive bytes. ExportDownload then takes
 * that session id, streams either the .ssx zip or the finished MOV, and removes the entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using Webdiyer.WebControls.Mvc;
using Dramevan.Web.Filters;
using Dramevan.Web.Auth;
using System.Text.RegularExpressions;
using Dramevan.Web.Helpers.h264;
using System.IO;
using System.Threading;
using Dramevan.Shared;
using Dramevan.Web.Helpers;
using Dramevan.Web.Cleanup;
using Dramevan.Web.ViewModel;
using Dramevan.Web.Helpers.SearchQuery;
using Dramevan.Web.Helpers.Zip;

namespace Dramevan.Web.Controllers
{
    [Internationalization]
    public class SimulationController : Controller
    {
        /// <summary>
        /// When the route id is absent, PageStart is used as the page index for ToPagedList, and
        /// every list shows PageSize (9) simulations per page.
        /// </summary>
        private const int PageStart = 0;
        private const int PageSize = 9;

        /// <summary>
        /// This is the only data access of the controller. ToggleFavorite is the one action here
        /// that calls Save on it.
        /// </summary>
        private IUnitOfWork _unitOfWork;

        public SimulationController(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        [UpdateDatabaseFilter]
        [AuthorizeHardware]
        public ActionResult Index(int? id, string query)
        {
            PagedList<Simulation> list;
            // A simulation matches when the query appears in its description, name, course, class
            // or scenario, or in an instructor or participant name, and also either its
            // SimTypeName contains the query or it is active. So an inactive simulation named "ICU
            // drill" appears for "ICU" only if its type name also contains "ICU".
            if(! string.IsNullOrEmpty(query))
            {
                // Participants and Instructors are loaded with each simulation, and results are
                // ordered newest first before the page is cut.
                list =
                    _unitOfWork.Simulation.Get(
                        x =>
                        (x.Description.Contains(query) || x.Name.Contains(query) || x.CourseName.Contains(query) ||
                         x.ClassName.Contains(query) || x.ScenarioName.Contains(query) || x.Instructors.Any((p=>p.Name.Contains(query))) || x.Participants.Any((p => p.Name.Contains(query)))) && (x.SimTypeName.Contains(query)||x.Active==true), query2 => query2.OrderByDescending(x => x.Created), "Participants", "Instructors")
                        .ToPagedList(id ?? PageStart, PageSize);
            }
            else
            {
                list =
                    _unitOfWork.Simulation.Get(x => x.Active == true, query2 => query2.OrderByDescending(x => x.Created), "Participants", "Instructors")
                        .ToPagedList(id ?? PageStart, PageSize);
            }
            
            return View(list);
        }

        public ActionResult AdvancedSearch(int? id)
        {
            var vm = new SimulationForm();
            // Without posted criteria, the advanced search page starts from all active
            // simulations, newest first.
            vm.Simulations =
                _unitOfWork.Simulation.Get(x => x.Active == true, null, "Participants", "Instructors")
                    .OrderByDescending(x => x.Created)
                    .ToPagedList(id ?? PageStart, PageSize);

            return View(vm);
        }

        [DramevanAuthorize, AuthorizeHardware]
        public ActionResult Details(Guid? id)
        {
            var model = new Simulation();

            // A null id or an unknown id gives a null model to the view.
            model = _unitOfWork.Simulation.Get(x => x.Id == id).FirstOrDefault();

            return View(model);
        }

        [HttpPost]
        public ActionResult AdvancedSearch(int? id, SimulationForm simulationForm)
        {
            // SearchQueryBuilder takes the posted form and narrows the active, newest-first list
            // through DoSearch before paging.
            var searchEngine = new SearchQueryBuilder(simulationForm);

            simulationForm.Simulations =
                searchEngine.DoSearch(
                    _unitOfWork.Simulation.Get(x => x.Active == true, null, "Participants","Instructors")
                        .OrderByDescending(x => x.Created))
                    .ToPagedList(id ?? PageStart, PageSize);

            return View(simulationForm);
        }

        public ActionResult Verify(Guid? id)
        {
            var model = new Simulation();

            // Only the directory of each stored file and recording is checked, not the file
            // itself. A simulation with no files and no recordings therefore reports true.
            model = _unitOfWork.Simulation.Get(x => x.Id == id, null, "Files", "Recordings").SingleOrDefault();
            bool result = true;
            // The first missing directory ends the loop, and result stays false.
            foreach(var file in model.Files)
            {
                var path = Path.GetDirectoryName(file.ServerPath);
                if(!Directory.Exists(path))
                {
                    result = false;
                    break;
                }
            }

            // Recordings are checked only when every file directory exists.
            if(result)
            {
                foreach(var rec in model.Recordings)
                {
                    var path = Path.GetDirectoryName(rec.PathAndFilename);
                    if(!Directory.Exists(path))
                    {
                        result = false;
                        break;
                    }
                }
            }

            // The client receives {"Data": true|false}. GET is allowed so the check can be called
            // with a plain request.
            return Json(new {Data = result}, JsonRequestBehavior.AllowGet);
        }

        public ActionResult Delete(Guid id)
        {
            // CleanupHandler does the actual removal. Afterwards the user goes back to the list.
            CleanupHandler.DeleteSimulation(id);
            return RedirectToAction("Index");
        }

        public ActionResult Export(Guid id)
        {
            // The nested include loads each recording's device and its properties, which the mic
            // filter below reads.
            var sim = _unitOfWork.Simulation.Get(x => x.Id == id, null, "Recordings.Device.DeviceProperties").SingleOrDefault();
            var deviceNameList = new Dictionary<int,string>();

            foreach(var rec in sim.Recordings)
            {
                // Several recordings can share a device, so each device id is added once.
                if(!deviceNameList.ContainsKey(rec.Device.Id))
                {
                    // Devices whose "type" property is "mic" are left out. A device with no "type"
                    // property gives null here, which differs from "mic", so it is listed.
                    if(rec.Device.DeviceProperties.Where(x=>x.Tag=="type").FirstOrDefault()?.Value!="mic")
                    {
                        deviceNameList.Add(rec.Device.Id, rec.Device.Name);
                    }    
                }
            }
            return View(deviceNameList);
        }

        /// <summary>
        /// The dictionary is static, so it outlives the controller instance and is shared by all
        /// requests. That lets ExportDownload find what Export stored. Entries leave only on an
        /// Export failure or at the end of ExportDownload.
        /// </summary>
        protected static Dictionary<Guid, ResponseWorker> _workers = new Dictionary<Guid, ResponseWorker>();

        /// <summary>
        /// exportSelect holds either "ssx" or a device id as text, and id is the simulation id.
        /// writer is set only for device exports, once the MOV has been built.
        /// </summary>
        protected class ResponseWorker
        {
            public string exportSelect;
            public Guid id;
            public Mp4Writer writer;
        }

        [HttpPost]
        public ActionResult Export()
        {
            Timer timer = null;
            var worker = new ResponseWorker
            {
                exportSelect = Request["exportSelect"],
                id = Guid.Parse((string)RouteData.Values["id"])
            };

            // The client needs this session id, sent in the header below, to call ExportDownload.
            Guid sessionId = Guid.NewGuid();
            _workers.Add(sessionId, worker);

            try
            {
                Response.AddHeader("Session-id", sessionId.ToString());

                // For "ssx" nothing is built yet; the zip is produced while ExportDownload streams
                // it.
                if(worker.exportSelect == "ssx")
                {
                    return null;
                }

                // Turning off buffering and flushing sends the header at once, and lets the later
                // keep-alive spaces reach the client while the MOV is built.
                Response.BufferOutput = false;
                Response.Flush();

                // Any value other than "ssx" must parse as an int. Otherwise the catch below logs
                // the error, drops the worker and rethrows.
                int deviceId = Int32.Parse(worker.exportSelect);
                Device device = _unitOfWork.Device.Get(x => x.Id == deviceId).SingleOrDefault();
                // The timer first fires after 60 s and then every 60 s for as long as the
                // synchronous ExportMov call runs. The finally block disposes it on both success
                // and failure.
                timer = new Timer(_KeepAlive, null, 60 * 1000, 60 * 1000);
                worker.writer = ExportMov(worker.id, device.Id, device.Name);
                return null;
            }
            catch(Exception ex)
            {
                LoggerManager.LogException(ex);
                _workers.Remove(sessionId);
                throw;
            }
            finally
            {
                if(timer != null)
                {
                    timer.Dispose();
                }
            }
        }

        /// <summary>
        /// Each tick writes one space to the streamed response and flushes it. Errors are only
        /// logged, so a failed write does not escape the timer thread.
        /// </summary>
        protected void _KeepAlive(object stateInfo)
        {
            try
            {
                Response.OutputStream.WriteByte((byte)' ');
                Response.Flush();
            }
            catch(Exception ex)
            {
                LoggerManager.LogException(ex);
            }
        }

        public Mp4Writer ExportMov(Guid id, int deviceId, string deviceName)
        {
            Simulation sim = _unitOfWork.Simulation.Get(x => x.Id == id, null, "Recordings").SingleOrDefault();
            // Video comes only from the chosen device's recordings, ordered by start time. Audio
            // comes from every recording of type "audio" in the simulation, whatever its device.
            string[] videoPaths = sim.Recordings
                .OrderBy(rec => rec.StartTime)
                .Where(rec => rec.DeviceId == deviceId)
                .Select(rec => rec.PathAndFilename).ToArray();
            string[] audioPaths = sim.Recordings
                .OrderBy(rec => rec.StartTime)
                .Where(rec => rec.Type == "audio")
                .Select(rec => rec.PathAndFilename).ToArray();

            var writer = new Mp4Writer();
            // The writer is returned after Write so that ExportDownload can later stream its
            // result through Download.
            writer.Write(videoPaths, audioPaths, Mp4Writer.VideoOutputFormat.MOV);
            return writer;
        }

        [HttpPost]
        public ActionResult ExportDownload()
        {
            string sessionId = Request["sessionId"];

            // The session id comes from the "Session-id" header of the earlier Export call. A
            // malformed value makes Guid.Parse throw, and an unknown one raises the localized
            // error below.
            Guid id = Guid.Parse(sessionId);
            ResponseWorker worker = null;
            if(!_workers.TryGetValue(id, out worker))
            {
                throw new Exception(AppResources.SimulationController_ExportDownloadErrorMessage);
            }

            // The finally block removes the entry whether the download succeeds or throws, so each
            // session id can be downloaded once.
            try
            {
                if(worker.exportSelect == "ssx")
                {
                    return ExportSsx(worker.id);
                }

                Simulation sim = _unitOfWork.Simulation.Get(x => x.Id == worker.id).SingleOrDefault();
                int deviceId = Int32.Parse(worker.exportSelect);
                Device device = _unitOfWork.Device.Get(x => x.Id == deviceId).SingleOrDefault();

                // Simulation "Trauma" and device "Cam 1" give "Trauma - Cam 1.mov".
                var filename = CreateValidFilename(sim.Name, device.Name);

                Response.AddHeader("Content-Type", "video/mov");
                Response.AddHeader("Content-Disposition", "attachment; filename=\"" + filename + "\"");

                worker.writer.Download(Response);
                return null;
            }
            finally
            {
                _workers.Remove(id);
            }
        }

        private FileResult ExportSsx(Guid id)
        {
            Simulation sim = _unitOfWork.Simulation.Get(x => x.Id == id).SingleOrDefault();
            string simName = sim.Name;

            var zipHandler = new ZipHandler(_unitOfWork);

            Response.AddHeader("Content-Type", "application/zip");
            // An empty simulation name falls back to "Standardized Patient.ssx".
            Response.AddHeader("Content-Disposition", "attachment; filename=\"" + (string.IsNullOrEmpty(simName) ? "Standardized Patient" : simName) + ".ssx\"");

            zipHandler.StreamSimulationZip(id, out simName, Response.OutputStream);

            // Ends the response without Response.End(), whose thread abort Mono hands to the error handler.
            Response.Flush();
            HttpContext.ApplicationInstance.CompleteRequest();
            // The response is already written and completed, so no action result is returned.
            return null;
        }

        private string CreateValidFilename(string simulationName, string deviceName)
        {
            // An empty simulation name is replaced by "Standardized Patient" before the device
            // name and extension are added.
            string name = string.Format("{0} - {1}.mov", (string.IsNullOrEmpty(simulationName) ? "Standardized Patient" : simulationName), deviceName);

            // Construct a string of characters that are not allowed for the
            // names of files and paths on the current machine-platform,
            // then create a regular expression containing that list
            string invalidCharacters = Regex.Escape(new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars()));
            var rgxFileName = new Regex(string.Format("[{0}]", invalidCharacters));

            // Every matching character is removed rather than replaced. "A/B" with device "Cam"
            // becomes "A/B - Cam.mov" and then "AB - Cam.mov".
            return rgxFileName.Replace(name, "");
        }

        public ActionResult GetSimulationShortcut(Guid id)
        {
            // The link always uses http and takes the host and port from the current request.
            string host = string.Format("http://{0}:{1}", Request.Url.Host, Request.Url.Port);
            string token = "?token=" + SimulationManager.GetSimulationToken(id.ToString());
            var sim = new Simulation();
            sim = _unitOfWork.Simulation.Get(x => x.Id == id).FirstOrDefault();
            var simulationName = sim.Name;

            return
                Json(
                    new
                    {
                        Description = getShareLinkDescription(),
                        Host = host,
                        Token = token,
                        CaseName = simulationName
                    },
                    JsonRequestBehavior.AllowGet);
        }

        private string getShareLinkDescription()
        {
            return AppResources.ShareLinkDescription;
        }

        public ActionResult UnactivatedSimulations()
        {
            // These are the simulations left inactive, which the active-only lists never show.
            List<Simulation> simulationlist = _unitOfWork.Simulation.Get(x => x.Active == false).ToList();

            return View(simulationlist);
        }

        public ActionResult DeleteUnactivatedSimulation(Guid id)
        {
            CleanupHandler.DeleteSimulation(id);
            return RedirectToAction("UnactivatedSimulations");
        }

        public ActionResult CleanUpSimulation()
        {
            // Only non-favorite simulations are offered for cleanup, so marking one as a favorite
            // keeps it off this page.
            return View(_unitOfWork.Simulation.Find(x => x.Favorite == false));
        }

        [HttpPost]
        public ActionResult CleanupSimulation(List<Guid> simulationsToDelete)
        {
            // Each selected id is deleted in turn through CleanupHandler.
            simulationsToDelete.ForEach(simulationId => CleanupHandler.DeleteSimulation(simulationId));
            return RedirectToAction("CleanUpSimulation");
        }

        [HttpGet]
        public ActionResult ToggleFavorite(Guid id, bool? favorite)
        {
            try
            {
                var simulation = _unitOfWork.Simulation.SingleOrDefault(x => x.Id == id);
                // With no favorite argument the stored flag is flipped. With one, the stored value
                // is the opposite of it, so favorite=true stores false. Any exception, including
                // an unknown id, is logged and reported as Result "False".
                if(favorite == null)
                {
                    simulation.Favorite = !simulation.Favorite;
                }
                else
                {
                    simulation.Favorite = !favorite.Value;
                }

                _unitOfWork.Simulation.Update(simulation);
                _unitOfWork.Save();

                return Json(new { Result = "True" }, JsonRequestBehavior.AllowGet);
            }
            catch(Exception e)
            {
                LoggerManager.LogException(e);
                return Json(new { Result = "False" }, JsonRequestBehavior.AllowGet);
            }
        }

        public FileResult GetSimulationSnapShot(Guid id)
        {
            var sim =
                _unitOfWork.Simulation.Get(x => x.Id == id, null, "Files")
                    .SingleOrDefault();
            // The snapshot is the file whose OrgPath is "Snapshot.jpeg".
            var snapShot =
                sim.Files.Where(
                    x => x.OrgPath == "Snapshot.jpeg")
                    .FirstOrDefault();

                // A missing record, or a record whose file is gone from disk, serves the
                // placeholder PNG from the application folder.
                if(snapShot == null || !System.IO.File.Exists(snapShot.ServerPath))
                {
                    var noImage = System.IO.File.OpenRead(AppDomain.CurrentDomain.BaseDirectory + "/Content/Images/NoImageAvailable.png");
                    return File(noImage, "image/png");
                }

                string mimeType;
                // The content type follows the extension of ServerPath, ignoring case. "shot.JPG"
                // is sent as image/jpeg, and an unknown extension as application/octet-stream.
                if(snapShot.ServerPath.EndsWith(".png", StringComparison.InvariantCultureIgnoreCase))
                {
                    mimeType = "image/png";
                }
                else if(snapShot.ServerPath.EndsWith(".jpg", StringComparison.InvariantCultureIgnoreCase)
                        || snapShot.ServerPath.EndsWith(".jpeg", StringComparison.InvariantCultureIgnoreCase))
                {
                    mimeType = "image/jpeg";
                }
                else if(snapShot.ServerPath.EndsWith(".gif", StringComparison.InvariantCultureIgnoreCase))
                {
                    mimeType = "image/gif";
                }
                else
                {
                    mimeType = "application/octet-stream";
                }
            
            return File(snapShot.ServerPath, mimeType);
        }
    }
}
