/*
 * Serves the simulation viewer pages and forwards their actions to injected services.
 * OpenCPRCardData imports data from a CPR card reader, creates a simulation session, stores the
 * chosen episodes in it as an XML file, closes the session and returns its id. Open and New set
 * the simulation manager's current file and saved flag before rendering the same view. StopVideo
 * and Shutdown stop recording, media, cleanup and directory services.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using dramevan;
using dramevanWorkerManager.Media;
using Dramevan.CPRCardData;
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using Dramevan.Web.Auth;
using Dramevan.Web.Cleanup;
using Dramevan.Web.Filters;
using Dramevan.Web.Helpers;
using Dramevan.Web.Helpers.h264;
using Dramevan.Web.ViewModel;
using DirectoryLib;
using Microsoft.AspNet.SignalR;
using Dramevan.Storage;
using System.Xml.Linq;
using System.DirectoryServices;
using Dramevan.Shared;

namespace Dramevan.Web.Controllers
{
    [Internationalization]
    public class SimViewerController : Controller    
    {
        private IUnitOfWork _unitOfWork;
        private ISimulationManager _simulationManager;
        private ICPRCardReader _cprCardReader;
        private IDirectoryService _directoryService;

        /// <summary>
        /// All four collaborators are supplied by the caller, and the controller keeps no other
        /// state.
        /// </summary>
        public SimViewerController(IUnitOfWork unitOfWork, ICPRCardReader cprCardReader, ISimulationManager simulationManager, IDirectoryService directoryService)
        {
            _unitOfWork = unitOfWork;
            _simulationManager = simulationManager;
            _cprCardReader = cprCardReader;
            _directoryService = directoryService;
        }

        [UpdateDatabaseFilter]
        [AuthorizeHardware]
        public ActionResult Index()
        {
            return View();
        }

        [HttpPost]
        public ActionResult OpenCPRCardData(string[] cprCardDataEpisodeTimeStamps)
        {
            var cardData = _cprCardReader.Import();

            // The session is created before episodes are filtered, so a session with an empty
            // CPRCardData root is still stored when no time stamp matches.
            var simId = _simulationManager.SessionCreate(Guid.Empty, DateTime.MinValue, false, "", "");

            // This query is evaluated lazily while the XML is built, and it keeps only episodes
            // whose TimeStamp appears in the posted array.
            var episodes = from x in cardData.Episodes
                           where cprCardDataEpisodeTimeStamps.Contains(x.TimeStamp)
                           select x;

            // Each selected episode becomes one Session element. CardNo comes from the card rather
            // than the episode. Each bin value becomes its own repeated element, so an episode
            // with three depth bins yields three Depth_mm elements.
            XDocument doc = new XDocument(
                new XElement("CPRCardData",
                    from episode in episodes
                    select new XElement("Session",
                        new XElement("CardNo", cardData.CardNo1),
                        new XElement("TimeStamp", episode.TimeStamp),
                        new XElement("Cycles", episode.SeriesTot),
                        new XElement("Compressions", episode.Compressions),
                        new XElement("Duration_Seconds", episode.Duration),
                        new XElement("AverageDepth_mm", episode.AvgDepth),
                        new XElement("AverageRate_perMinute", episode.AvgRate),
                        new XElement("AdequateDepth_Percent", episode.AdqDepth),
                        new XElement("AdequateRate_Percent", episode.AdqRate),
                        new XElement("HandsOnTime_Seconds", episode.FlowTime),
                        from depth in episode.DepthBins
                        select new XElement("Depth_mm", depth),
                        from rate in episode.RateBins
                        select new XElement("Rate_perMinute", rate),
                        from pause in episode.PauseBins
                        select new XElement("Pause", pause))
                    )
                );

            MemoryStream stream = new MemoryStream();
            doc.Save(stream);
            // Saving leaves the stream positioned at its end, so it is rewound so that AddFile
            // reads from the first byte.
            stream.Seek(0, SeekOrigin.Begin);

            _simulationManager.AddFile(simId, "CPRCardData.xml", stream, false);
            // The session is closed only after the XML file has been added to it.
            _simulationManager.SessionClose(simId, false, false, false);
            return Json(new
                            {
                                SimId = simId
                            });
        }

        [DramevanAuthorize]
        [AuthorizeHardware]
        [UpdateDatabaseFilter]
        public ActionResult Open(string filename)
        {
            // Open and New differ only in the path they store. Both mark the session as saved and
            // render the Open view.
            ViewData["ssxPath"] = filename;
            _simulationManager.SsxFile = filename;
            _simulationManager.IsSaved = true;
            return View("Open");
        }

        [AuthorizeHardware]
        [DramevanAuthorize]
        [UpdateDatabaseFilter]
        public ActionResult New()
        {
            ViewData["ssxPath"] = String.Empty;
            _simulationManager.SsxFile = "";
            _simulationManager.IsSaved = true;
            return View("Open");
        }

        [HttpPost]
        public ActionResult StopVideo()
        {
            // When recording is remote, nothing is stopped here, and the action still returns
            // true.
            if (_simulationManager.IsRemoteRecording == false)
            {
                if (_simulationManager.IsRecording)
                {
                    _simulationManager.SessionClose(_simulationManager.GetSimulationId(), false, false, false);
                }
                _simulationManager.Shutdown();
            }
            return Json(true);
        }

        [HttpPost]
        public ActionResult Shutdown()
        {
            // Shuts down the media module, the cleanup handler and the directory service, in that
            // order.
            dramevanWorkerManager.Media.MediaModule.Shutdown();
            CleanupHandler.Shutdown();
            _directoryService.Shutdown();

            return Json(true);
        }
    }
}
