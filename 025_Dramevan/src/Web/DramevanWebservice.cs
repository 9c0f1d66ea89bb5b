/*
 * WCF service that remote recorders and viewers call to run simulation sessions. It creates a
 * session, starts and stops recording under a licence check, accepts uploaded files, closes
 * sessions, and hands a session over to debrief. It also covers camera pan, tilt, zoom and
 * presets, CPR card import, status, reset, about information and per-user layout choices. Most of
 * the work is passed to ISimulationManager and ICameraManager, and database access goes through
 * IUnitOfWork. A new instance is created for every call, so state that must outlast a call lives
 * in the simulation manager (IsRemoteRecording, SsxFile, SessionInfo) or in statics. The session
 * methods return at once when given Guid.Empty.
 */
namespace Dramevan.Web
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity.Infrastructure;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.Threading;
    using System.Web;
    using Dramevan.CPRCardData;
    using Dramevan.Poco;
    using Dramevan.Repositories;
    using Dramevan.Repositories.Interfaces;
    using Dramevan.Web.Controllers;
    using Dramevan.Web.Helpers;
    using Dramevan.Web.JsonModel;
    using Dramevan.Web.Service;
    using Dramevan.Web.Service.ServiceBehaviors;
    using ICSharpCode.SharpZipLib.Zip;
    using Microsoft.AspNet.SignalR;
    using Unity;
    using mParsers;
    using SimulationLib.Logging;
    using dramevanWorkerManager.NET;
    using CardData = Dramevan.CPRCardData.CardData;
    using File = System.IO.File;

    /// <summary>
    /// PerCall creates a new instance for each request, so no instance field keeps its value from
    /// one call to the next.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceErrorBehavior(typeof(ErrorHandler))]
    public class DramevanWebservice : IDramevanWebservice
    {
        private ISimulationManager _simulationManager;
        private ICameraManager _cameraManager;

        /// <summary>
        /// Resolved lazily in ImportCPRCardData. Because instances are per call, it is resolved
        /// again on every call.
        /// </summary>
        private ICPRCardReader _cprCardReader;

        private IUnitOfWork _unitOfWork;

        /// <summary>
        /// Shared by all instances and incremented atomically by the injecting constructor, which
        /// gives each instance a distinct _instanceId. The parameterless constructor leaves
        /// _instanceId at 0.
        /// </summary>
        private static int _objsCounter;

        private int _instanceId;

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public DramevanWebservice(
            ISimulationManager simulationManager,
            ICameraManager cameraManager,
            IUnitOfWork unitOfWork)
        {
            _simulationManager = simulationManager;
            _cameraManager = cameraManager;
            _instanceId = Interlocked.Increment(ref _objsCounter);
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// Used when the service is created without injection. It resolves its dependencies from
        /// Bootstrapper.Container, so Bootstrapper.Initialize must have run first.
        /// </summary>
        public DramevanWebservice()
        {
            _simulationManager = Bootstrapper.Container.Resolve<ISimulationManager>();
            _cameraManager = Bootstrapper.Container.Resolve<ICameraManager>();
            _unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
        }

        public Guid SessionCreate(
            Guid callerId,
            long utcFileTime,
            bool checkDiskSpace,
            string hostname,
            string username,
            string command)
        {
            DateTime dateTime;

            // A file time of 0 means no time was supplied, and a default DateTime is passed
            // instead of the file-time epoch that FromFileTimeUtc(0) would give.
            if (utcFileTime != 0)
            {
                dateTime = DateTime.FromFileTimeUtc(utcFileTime);
            }
            else
            {
                dateTime = new DateTime();
            }

            var sessionId = _simulationManager.SessionCreate(callerId, dateTime, checkDiskSpace, hostname, username);

            // A null or empty command leaves the flag as it was. Otherwise, "start remote" sets it
            // true and "start" sets it false.
            if (!string.IsNullOrEmpty(command))
            {
                _simulationManager.IsRemoteRecording = command.Contains("remote");
            }

            return sessionId;
        }

        public Guid CurrentOrCreateSimulation(    
            bool checkDiskSpace,
            string hostname,
            string username)
        {
            return _simulationManager.CurrentOrCreateSimulation(checkDiskSpace, hostname, username);
        }

        public void SessionRecord(
            Guid sessionId,            
            string command,
            int lic)
        {
            if (sessionId == Guid.Empty)
            {
                return;
            }

            // Computed up front, but only the start branch uses it.
            bool isLicenseValid = IsLicenseValid(lic);

            // Matching uses substring tests, so a command containing both words takes the start
            // branch. A null command throws at this call.
            if (command.Contains("start"))
            {
                // Once the flag is true, a later start without "remote" does not clear it; only
                // SessionClose and Reset do.
                if (!_simulationManager.IsRemoteRecording)
                {
                    _simulationManager.IsRemoteRecording = command.Contains("remote");
                }

                // The same test as IsLicenseValid.
                var cmdLic = (LicenseHelper.IsLicensed && lic == -1) || lic == (int)LicenseCode.SimViewer;

                // In SimViewer builds, a caller without that licence still has its simulation
                // marked Active in the database, but recording starts only when the licence is
                // valid. SingleOrDefault throws if more than one row matches, and a missing row
                // leaves simulation null, so the next line throws.
                if (SiteConfiguration.IsSimViewer && !cmdLic)
                {
                    var simulation = _unitOfWork.Simulation.Get(x => x.Id == sessionId).SingleOrDefault();
                    simulation.Active = true;
                    _unitOfWork.Save();
                }

                if (isLicenseValid)
                {
                    _simulationManager.StartRecording(sessionId);
                }
            }
            else if (command.Contains("stop"))
            {
                _simulationManager.StopRecording(sessionId);
            }
            else
            {
                // Any command that contains neither "start" nor "stop" is rejected.
                throw new ApplicationException(Shared.AppResources.DramevanWebService_UnknownCommandErrorMessage);
            }
        }

        public void SessionAddFile(Guid sessionId, string filename, Stream stream)
        {
            if (sessionId == Guid.Empty)
            {
                return;
            }

            _simulationManager.AddFile(sessionId, filename, stream);
        }

        /// <summary>
        /// SsxFile is cleared only for local recordings. The remote flag is reset before the
        /// manager closes the session with false, whereas Reset passes true.
        /// </summary>
        public void SessionClose(Guid sessionId)
        {
            if (sessionId == Guid.Empty)
            {
                return;
            }

            if (!_simulationManager.IsRemoteRecording)
            {
                _simulationManager.SsxFile = string.Empty;
            }

            _simulationManager.IsRemoteRecording = false;
            _simulationManager.SessionClose(sessionId, false);                          
        }

        /// <summary>
        /// Broadcasts redirectingToDebrief to all ServerStatusHub clients. On SimViewer builds it
        /// then stores the caller's licence, synchronises graphs, and hands the session to the
        /// running SimViewer process. Failures inside the hand-off are logged and not rethrown, so
        /// the caller receives no error.
        /// </summary>
        public void SessionDebrief(
            Guid sessionId,
            int lic)
        {
            if (sessionId == Guid.Empty)
            {
                return;
            }

            var serverStatusHubContext = GlobalHost.ConnectionManager.GetHubContext("ServerStatusHub");
            // Sent on every call with a non-empty id, even outside SimViewer builds and even if
            // the hand-off below fails.
            serverStatusHubContext.Clients.All.redirectingToDebrief(true);

            if (SiteConfiguration.IsSimViewer)
            {
                string directory = sessionId.ToString();
                
                SetExternalLicense(lic); 
                _simulationManager.SynchronizeGraphs();
                try
                {
                    Process[] p = Process.GetProcessesByName("SimViewer");

                    if (p.Length > 0)
                    {
                        // Only the first process with that name is used.
                        SetForegroundWindow(p[0].MainWindowHandle);

                        string path = p[0].MainModule.FileName;

                        if (!string.IsNullOrEmpty(path))
                        {
                            // Starts the same executable again with the session Guid as its
                            // argument. URL encoding leaves a Guid's hex digits and hyphens
                            // unchanged.
                            System.Diagnostics.Process.Start(path, HttpUtility.UrlEncode(directory));
                            _simulationManager.SsxFile = string.Empty;
                        }
                        else
                        {
                            throw new Exception(string.Format(Shared.AppResources.DramevanWebService_CouldNotFindPathErrorMessage, SiteConfiguration.ProductName));
                        }
                    }
                    else
                    {
                        throw new Exception(string.Format(Shared.AppResources.DramevanWebService_CouldNotFindProcessErrorMessage, SiteConfiguration.ProductName));
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.LogException(ex);
                }
            }
        }

        private static bool IsLicenseValid(int lic)
        {
            // Licensed server with lic = -1 gives true; unlicensed server with lic = -1 gives
            // false; lic equal to the SimViewer code gives true either way.
            var isLicenseValid = (LicenseHelper.IsLicensed && lic == -1) || lic == (int)LicenseCode.SimViewer;
            return isLicenseValid;
        }

        /// <summary>
        /// Streams the session's zip into an .ssx file, placed in the configured session folder or
        /// else a folder under the user's Documents. It then deletes the session's working
        /// directory and database row, and returns the file path.
        /// </summary>
        private string AutoSaveSsx(Guid sessionId)
        {
            string defaultFolder = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    "Zalrevel Simulation\\Saved Sessions");

            // With no matching row, the file is named after the session Guid and no row is
            // deleted.
            var simulation = _unitOfWork.Simulation.Get(x => x.Id == sessionId).FirstOrDefault();

            var fileLocationManager = new UnifiedTools.FileLocationManager(true, "", "");
            string customFolder = fileLocationManager.GetPath(UnifiedTools.FileLocationEnum.ZALREVEL_SESSION_FILES, true);

            string folder = string.Empty;
            if (!string.IsNullOrEmpty(customFolder))
            {
                folder = customFolder;
            }
            else
            {
                folder = defaultFolder;
            }

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            var fileName = sessionId.ToString();

            if (simulation != null)
            {
                fileName = simulation.Name;
            }

            string baseFileName = "{0}{1}.ssx";
            string name = string.Format(baseFileName, fileName, string.Empty);
            int number = 1;

            // If "Run.ssx" exists, it tries "Run(1).ssx", then "Run(2).ssx", and so on until a
            // name is free.
            while (File.Exists(Path.Combine(folder, name)))
            {
                name = string.Format(baseFileName, fileName, "(" + number + ")");
                number++;
            }

            string path = Path.Combine(folder, name);

            var zipHandler = new Dramevan.Web.Helpers.Zip.ZipHandler(_unitOfWork);

            // FileMode.Create overwrites any existing file. The using block closes the stream
            // before the deletions below run.
            using (Stream simulation_stream = new FileStream(path, FileMode.Create))
            {
                string outputDir;
                zipHandler.StreamSimulationZip(sessionId, out outputDir, simulation_stream);
            }

            zipHandler = null;

            // The working directory and row are removed only after the zip has been written; if
            // streaming throws, nothing is deleted.
            var directory = Path.Combine(SiteConfiguration.WorkingDirectory(_unitOfWork), sessionId.ToString());

            if (Directory.Exists(directory))
            {
                Directory.Delete(directory, true);
            }

            if (simulation != null)
            {
                _unitOfWork.Simulation.Delete(simulation);
                _unitOfWork.Save();
            }

            return path;
        }

        /// <summary>
        /// This and the camera methods that follow pass their arguments to the camera manager
        /// unchanged.
        /// </summary>
        public void PanLeft(int cameraid)
        {
            _cameraManager.PanLeft(cameraid);
        }

        public void PanRight(int cameraid)
        {
            _cameraManager.PanRight(cameraid);
        }

        public void TiltUp(int cameraid)
        {
            _cameraManager.TiltUp(cameraid);
        }

        public void TiltDown(int cameraid)
        {
            _cameraManager.TiltDown(cameraid);
        }

        public void ZoomIn(int cameraid)
        {
            _cameraManager.ZoomIn(cameraid);
        }

        public void ZoomOut(int cameraid)
        {
            _cameraManager.ZoomOut(cameraid);
        }

        public void PTZGotoPosition(int cameraid, string presetname)
        {
            _cameraManager.PTZGotoPosition(cameraid, presetname);
        }

        public void PTZCameraSetPreset(int cameraid, string presetname)
        {
            _cameraManager.PTZCameraSetPreset(cameraid, presetname);
        }

        public void PTZCameraRemovePreset(int cameraid, string presetname)
        {
            _cameraManager.PTZCameraRemovePreset(cameraid, presetname);
        }

        public List<string> PTZFetchCameraPositions(int cameraid)
        {
            return _cameraManager.FetchPTZPositions(cameraid);
        }

        /// <summary>
        /// Reports failures in the result instead of throwing. A resolve failure gives "CPR card
        /// reader not installed", an import exception gives its message, a non-OK card code gives
        /// the code's name, and OK gives an empty string.
        /// </summary>
        public CardDataResult ImportCPRCardData()
        {
            try
            {
                if (_cprCardReader == null)
                {
                    _cprCardReader = Bootstrapper.Container.Resolve<ICPRCardReader>();
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);
                return new CardDataResult
                {
                    cardData = null,
                    errorMessage = "CPR card reader not installed",
                };
            }

            try
            {                                
                var cardData = _cprCardReader.Import();

                return new CardDataResult
                {
                    cardData = cardData,
                    errorMessage = cardData.ErrorCode == ErrorCode.OK ? string.Empty : cardData.ErrorCode.ToString(),
                };
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);
                return new CardDataResult
                {
                    cardData = null,
                    errorMessage = ex.Message,
                };
            }
        }

        public void ImportVideoSession(Guid sessionId, Guid videoFragmentSession, int timestamp)
        {
            if (sessionId == Guid.Empty)
            {
                return;
            }

            _simulationManager.ImportVideoSession(sessionId, videoFragmentSession, timestamp);
        }

        public void KeepAlive()
        {
            _simulationManager.KeepAlive();
        }

        /// <summary>
        /// Read from a singleton, so the result does not depend on this per-call instance.
        /// </summary>
        public SimViewStatus GetStatus(string filterName)
        {
            return StatusManager.Instance.GetStatus(filterName);
        }

        /// <summary>
        /// Acts only while session info exists. It logs the reset, closes the session with true,
        /// and only then clears the remote flag.
        /// </summary>
        public void Reset(string callerId, string hostname, string username)
        {
            if (_simulationManager.SessionInfo != null)
            {
                ElmahController.Log(
                    string.Format("The recording with simulationId {0} was reset by Host: {1} CallerId: {2} Username: {3}",
                    _simulationManager.SessionInfo.SimulationGuid,
                    hostname,
                    callerId,
                    username));
                _simulationManager.SessionClose(_simulationManager.SessionInfo.SimulationGuid, true);
                _simulationManager.IsRemoteRecording = false;
            }
        }

        public About About()
        {
            // Falls back to the machine name when the configured server name is null or empty.
            var viewerName = SiteConfiguration.ServerName;
            if (string.IsNullOrEmpty(viewerName))
            {
                viewerName = Environment.MachineName;
            }

            var about = new About
            {
                SimViewerName = viewerName,
                BuildVersion = SiteConfiguration.BuildVersion,
            };

            return about;
        }

        private void SetExternalLicense(int lic)
        {
            // A static property, so the value outlives this per-call instance.
            LicenseHelper.ExternalLicense = lic;
        }

        /// <summary>
        /// The type match is case-sensitive: "Viewer" sets the live layout, "Debrief" sets the
        /// debrief layout, and any other type changes nothing.
        /// </summary>
        public void PutSelectedLayout(string username, string id, string type)
        {
            var profile = new Dramevan.Web.Auth.AccountProfile(username);
            switch (type)
            {
                case "Viewer":
                    profile.SelectedLiveLayout = id;
                    break;
                case "Debrief":
                    profile.SelectedDebriefLayout = id;
                    break;
                default:
                    break;
            }            
        }

        public Guid GetSelectedLayout(string username, string type)
        {
            var profile = new Dramevan.Web.Auth.AccountProfile(username);

            string selectedLayoutId = string.Empty;

            switch (type)
            {
                case "Viewer":
                    selectedLayoutId = profile.SelectedLiveLayout;
                    break;
                case "Debrief":
                    selectedLayoutId = profile.SelectedDebriefLayout;
                    break;                
                default:
                    selectedLayoutId = string.Empty;
                    break;
            }

            if (string.IsNullOrEmpty(selectedLayoutId))
            {
                return Guid.Empty;
            }

            // An empty or missing id returns Guid.Empty above; a stored id that is not a valid
            // Guid makes this constructor throw FormatException.
            return new Guid(selectedLayoutId);
        }
    }
}
