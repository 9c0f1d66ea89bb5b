/*
 * Runs one simulation session on the server. It keeps one capture graph for each active database
 * device, opens and closes the session record, and starts and stops recordings on every graph. At
 * close it merges recordings, comments and parsed files into the session's activity and event-log
 * XML. Shared state such as SessionInfo, DevicesAndGraphs, FileHandlers and the recording flags is
 * changed under the static syncLog lock, which can be re-entered when one method calls another on
 * the same thread. The expected order is SessionCreate or CurrentOrCreateSimulation, then
 * StartRecording and StopRecording in turns, then SessionClose, which also stops a running
 * recording. State goes to browsers through the CommentsHub and ServerStatusHub SignalR hubs, and
 * a MaxRecordingTimer closes the session by itself when its limit fires.
 */
using Dramevan.Poco;
using Dramevan.Repositories;
using Dramevan.Repositories.Interfaces;
using Dramevan.Web.Helpers.DramevanFileParser;
using Dramevan.Web.JsonModel;
using DirectoryLib;
using Zalrevel.UnifiedLogLib;
using dramevan;
using dramevanWorkerManager.Media;
using CSharp.Library.Enums;
using CSharp.Library.Extensions;
using CSharp.Library.Log;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Infrastructure;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;
using LiquidTechnologies.Runtime.Net40;
using Unity;

namespace Dramevan.Web.Helpers
{
	/// <summary>
	/// The SimulationManager handles the recordings of the patient simulator.
	/// </summary>
	public class SimulationManager : ISimulationManager
	{
		private const int _thumnNailMovieOffsetPcnt = 50;
		/// <summary>
		/// Appended to the id before hashing in GetSimulationToken, so the token depends on this
		/// constant as well as on the id.
		/// </summary>
		private const string salt = "SALT_PLACEHOLDER";
		public static string STANDARDIZED_PATIENT = "Standardized Patient";
		/// <summary>
		/// Static, so every SimulationManager instance shares one lock. A C# lock is re-entrant on
		/// the owning thread, which lets locked methods such as SessionClose and
		/// CurrentOrCreateSimulation call other locked methods without deadlocking.
		/// </summary>
		private static object syncLog = new object();

		/// <summary>
		/// LoadGraphs and StopRecording replace this with a freshly resolved instance when
		/// Bootstrapper.Container exists. Every other method uses whichever instance was assigned
		/// last.
		/// </summary>
		private IUnitOfWork _unitOfWork;
		private IDirectoryService _directoryService;
		/// <summary>
		/// Its MaxRecordingEvent closes the current session, as wired in the constructor.
		/// StartRecording restarts it and StopRecording stops it.
		/// </summary>
		private MaxRecordingTimer _maxRecordingTimer;
		/// <summary>
		/// Started by each StartRecording and stopped by StopRecording without a reset, so
		/// ElapsedRecordingTime sums all recording periods of a session; for example, recording 2
		/// minutes, stopping, then recording 3 minutes reads 5 minutes. SessionClose resets it to
		/// zero.
		/// </summary>
		private Stopwatch _sessionTimer;

		/// <summary>
		/// Stays null on a sim viewer (see the constructor), so every use of it is guarded.
		/// </summary>
		private IHubContext _commentsHub;
		private IHubContext _serverStatusHub;
		private bool _isRecording;

		/// <summary>
		/// Maps each device configuration, a Camera identified by its "id" property, to its running
		/// graph. LoadGraphs rebuilds it and Shutdown empties it.
		/// </summary>
		public Dictionary<Camera, IGraph> DevicesAndGraphs { get; private set; }

		/// <summary>
		/// Holds one SimulationFileHandler per simulation id. GetFileHandler creates entries lazily
		/// and SessionClose drops them.
		/// </summary>
		public Dictionary<Guid, SimulationFileHandler> FileHandlers { get; private set; }

		/// <summary>
		/// This class only sets these flags to true, through NotifyReloadGraph and NotifyRecording;
		/// no code here clears them.
		/// </summary>
		public bool ReloadGraphsNotify { get; set; }
		public bool RecordingNotify { get; set; }

	    public event EventHandler UpdateHtmlEvent;
        public event EventHandler<CustomEventArgs.ErrorMessageEventArgs> ErrorMessageEvent;

		public SessionInfo SessionInfo { get; private set; }

		public TimeSpan ElapsedRecordingTime
		{
			get { return _sessionTimer.Elapsed; }
		}

		public bool IsRecording
		{
			get { return _isRecording; }
			// Every assignment, even of an unchanged value, pushes the state to all CommentsHub
			// clients when that hub exists.
			private set
			{
				_isRecording = value;

                if (_commentsHub != null)
				    _commentsHub.Clients.All.setRecordingStatus(IsRecording);
			}
		}

		/// <summary>
		/// The max-recording handler reads this flag, keeps SsxFile only when it is true, and then
		/// resets it.
		/// </summary>
		public bool IsRemoteRecording { get; set; }

		public bool IsSessionActive
		{
			// True only when a SessionInfo exists and carries a non-empty simulation id.
			get
			{
				if (SessionInfo == null)
				{
					return false;
				}
				return SessionInfo.SimulationGuid != Guid.Empty;
			}
		}

		public string SsxFile { get; set; }
		public bool IsSaved { get; set; }

		public SimulationManager(IUnitOfWork unitOfWork, IDirectoryService directoryService)
		{
            DevicesAndGraphs = new Dictionary<Camera, IGraph>();

            _unitOfWork = unitOfWork;
            _directoryService = directoryService;
			_maxRecordingTimer = new MaxRecordingTimer();
			// When the maximum recording time is reached, the session is closed without forcing
			// and with maxRecordingTime true, so the status broadcast can tell clients why it
			// ended. SsxFile is cleared unless the recording was remote, and the remote flag is
			// reset for the next session.
			_maxRecordingTimer.MaxRecordingEvent += (s, e) =>
			{
				if (SessionInfo.SimulationGuid == Guid.Empty)
				{
					return;
				}
                if (!IsRemoteRecording)
                {
                    SsxFile = string.Empty;
                }
                IsRemoteRecording = false;
                SessionClose(SessionInfo.SimulationGuid, false, false, true);
            };
			_sessionTimer = new Stopwatch();
			// A sim viewer gets no comments hub. The server status hub below is taken in every
			// configuration.
			if (!SiteConfiguration.IsSimViewer)
				_commentsHub = GlobalHost.ConnectionManager.GetHubContext("CommentsHub");

			//For all pages
            _serverStatusHub = GlobalHost.ConnectionManager.GetHubContext("ServerStatusHub");
			// A new manager starts with nothing unsaved. StopRecording sets this to false and
			// StartRecording sets it back to true.
			IsSaved = true;
		}


        public Guid GetSimulationId()
        {
            // Returns Guid.Empty when no session is open, the same value IsSessionActive treats as
            // inactive.
            return (SessionInfo != null) ? SessionInfo.SimulationGuid : Guid.Empty;
        }

		/// <summary>
		/// Ask the DebriefViewer to generate new html
		/// </summary>
		public void UpdateHtml()
		{
			// Raised only when something has subscribed; the sender is this manager and the
			// arguments are empty.
			if (UpdateHtmlEvent != null)
			{
				UpdateHtmlEvent(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Update all SessionStatus web clients
		/// </summary>
		/// <param name="maxRecordingTime"></param>
		public void UpdateSessionStatus(bool maxRecordingTime = false, string simulationId = "")
		{
            // While a session is open, its id replaces the simulationId argument. The argument
            // therefore matters only after SessionClose has cleared SessionInfo; then hostname and
            // user name go out empty and IsSessionActive is false.
            if (_serverStatusHub != null)
            {
                string userName = string.Empty;
                string hostname = string.Empty;
                if (SessionInfo != null)
                {
                    hostname = SessionInfo.StartedByHostname;
                    userName = SessionInfo.StartedByUsername;
                    simulationId = SessionInfo.SimulationGuid.ToString();
                }
                _serverStatusHub.Clients.All.setRecordingStatus(IsSessionActive, IsRecording, hostname, userName, maxRecordingTime, simulationId);
            }
		}

		/// <summary>
		/// Gets an existing file handler for the simulation.
		/// If none exists then a new file handler will be created and returned.
		/// </summary>
		/// <param name="simulationId"></param>
		/// <returns></returns>
		private SimulationFileHandler GetFileHandler(Guid simulationId)
		{
			// Creates the dictionary on first use, because the constructor does not.
			if (FileHandlers == null) //should never happen if code is correctly written - but...
			{
				FileHandlers = new Dictionary<Guid, SimulationFileHandler>();
			}
			if (FileHandlers.ContainsKey(simulationId))
			{
				return FileHandlers[simulationId];
			}

			// The new handler is built from whatever SessionInfo is current at this moment,
			// possibly null. It is then reused for this id until RemoveFileHandler drops it.
			var fileHandler = new SimulationFileHandler(SessionInfo);
			FileHandlers.Add(simulationId, fileHandler);
			return fileHandler;
		}

		private bool RemoveFileHandler(Guid simulationId)
		{
			// Returns false when no handler was cached for the id.
			return FileHandlers.Remove(simulationId);
		}

		/// <summary>
		/// Re-/Loads the graph with possible new devices and changed properties
		/// </summary>
		public void LoadGraphs(bool notity = true, bool restartDevices = false)
		{
			// Takes a fresh unit of work from the container when one is configured. This also
			// replaces the instance that the other methods use afterwards.
			if (Bootstrapper.Container != null)
			{
				_unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
			}
			lock (SimulationManager.syncLog)
			{
				bool changeDetected = false;
				// Only active, non-deleted devices, loaded with their properties, are candidates
				// for a graph.
				List<Device> availableDevices = _unitOfWork.Device.Get(x => x.Active == true && x.Deleted == false, null, "DeviceProperties").ToList();
				List<dramevan.Camera> devicesAndGraphsToRemove = new List<Camera>();
			    bool enablecudaChanged = false;
			    ServerConfig serverConfig = null;
                // The CUDA check runs only in diagnostics or sim-viewer mode. The setting counts
                // as changed when the environment variable disagrees with ServerConfig.EnableCuda:
                // "0" while EnableCuda is true, or "1" while it is false. An unset variable or any
                // other value leaves it unchanged.
                if (SiteConfiguration.ShowDiagnostics || SiteConfiguration.IsSimViewer)
                {
                    serverConfig = _unitOfWork.ServerConfig.Get().FirstOrDefault();
                    if (serverConfig != null)
                    {
                        var enablecuda = Environment.GetEnvironmentVariable("ZALREVEL_ENABLECUDA");
                        if (!String.IsNullOrEmpty(enablecuda))
                        {
                            enablecudaChanged = (serverConfig.EnableCuda && enablecuda == "0") || (!serverConfig.EnableCuda && enablecuda == "1");
                        }
                        
                    }
                }
			    // Decides for each existing graph whether to tear it down: the CUDA setting
			    // changed, its device is gone from the database, a stored property differs, or the
			    // graph reports an error. restartDevices tears down all of them.
			    foreach (var pair in DevicesAndGraphs)
				{
					bool removeGraph = false;
					// Matches the database device to the graph by comparing the device id as text
					// with the Camera's "id" property.
					Device deviceToRemove = availableDevices.Where(c => c.Id.ToString().Equals(pair.Key.getCSharpProperty("id"))).SingleOrDefault();
					if (enablecudaChanged)
					{
						Logger.Instance.LogTrace(LogFilter.SimulationManager, "Closing the graph \"{0}({1})\" because enable cuda have changed",
							pair.Key.getCSharpProperty("display_name"), pair.Key.getCSharpProperty("id"));
						removeGraph = true;
					}
					else if (deviceToRemove == null)
					{
						Logger.Instance.LogTrace(LogFilter.SimulationManager, "Closing the graph \"{0}({1})\" because it is removed from the database",
							pair.Key.getCSharpProperty("display_name"), pair.Key.getCSharpProperty("id"));
						removeGraph = true;
					}
					else if (DevicePropertyChanged(deviceToRemove, pair.Key))
					{
						Logger.Instance.LogTrace(LogFilter.SimulationManager, "ReCycling the graph \"{0}({1})\" because some property have changed",
							pair.Key.getCSharpProperty("display_name"), pair.Key.getCSharpProperty("id"));
						removeGraph = true;
					}

					string videoGraphStatus = null;
					// Checked apart from the reasons above, so a failed graph is recycled even
					// when its device is unchanged.
					if (pair.Value.getError())
					{
						pair.Value.getStatusMessage(out videoGraphStatus);
						Logger.Instance.LogTrace(LogFilter.SimulationManager, "ReCycling the graph \"{0}({1})\" because it have failed with status: {2}",
							pair.Key.getCSharpProperty("display_name"), pair.Key.getCSharpProperty("id"), videoGraphStatus);
						removeGraph = true;
					}

					if (removeGraph || restartDevices)
					{
						changeDetected = true;
						// The graph is shut down and disposed here but removed from the dictionary
						// only after the loop, because a Dictionary cannot be modified while it is
						// being enumerated.
						pair.Value.Shutdown(null);
						pair.Value.Dispose();
						devicesAndGraphsToRemove.Add(pair.Key);
					}
				}

				devicesAndGraphsToRemove.ForEach(device =>
				{
					DevicesAndGraphs.Remove(device);
				});

				// Leaves only devices that have no graph now: new devices, plus those whose graph
				// was just removed. Example: devices 1, 2 and 3 are in the database, graphs exist
				// for 1 and 2, and graph 2 failed; after this step devices 2 and 3 remain and get
				// new graphs.
				availableDevices.RemoveAll(x =>
				{
					return DevicesAndGraphs.Keys.Where(y => y.getCSharpProperty("id").Equals(x.Id.ToString())).Count() > 0;
				});

			    string libPath = AppDomain.CurrentDomain == null ? "" : AppDomain.CurrentDomain.RelativeSearchPath;

                if (SiteConfiguration.ShowDiagnostics || SiteConfiguration.IsSimViewer)
                {
                    // Written before any graph is created, so the new graphs see the configured
                    // value; a missing ServerConfig counts as CUDA enabled. The next LoadGraphs
                    // compares against the value written here.
                    Environment.SetEnvironmentVariable("ZALREVEL_ENABLECUDA", serverConfig == null || serverConfig.EnableCuda ? "1" : "0");
                }
                // One event per new graph, set by the creation callback.
                var events = new List<ManualResetEvent>();
				availableDevices.ForEach(device =>
				{
					changeDetected = true;
					// Every property with a non-null value is copied onto the Camera. display_name
					// is set after them, so the device name wins over any property with that tag.
					Camera graphDevice = new Camera();
					graphDevice.setProperty("id", device.Id.ToString());
                    graphDevice.setProperty("lib-path", libPath);

					device.DeviceProperties.ToList().ForEach(property =>
					{
						if (property.Value != null)
							SetDeviceProperty(graphDevice, property);
					});
					graphDevice.setProperty("display_name", device.Name);

					// devicetype takes precedence, and type is the fallback when it is empty.
					string type = graphDevice.getCSharpProperty("devicetype");

					if (string.IsNullOrEmpty(type))
						type = graphDevice.getCSharpProperty("type");

					IGraph graph = null;

					if (type.ToLowerInvariant().Equals("usb"))
					{
						var deviceid = Base64Helper.Decode(graphDevice.getCSharpProperty("usb_device_id")); // stored Base64-encoded (UsbDeviceCreator), looked up decoded
						// The decoded id is used to look up the directory entry, which is passed
						// to the USB overload of the graph factory.
						DirectoryDevice ddevice = _directoryService.GetDevice(deviceid);
						var waitevent = new ManualResetEvent(false);
						events.Add(waitevent);
						graph = GraphFactory.CreateGraph(graphDevice, (g, success) =>
						{
							waitevent.Set();
						}, ddevice);
					}
					else
					{
						var waitevent = new ManualResetEvent(false);
						events.Add(waitevent);
						graph = GraphFactory.CreateGraph(graphDevice, (g, success) =>
						{
							waitevent.Set();
						});
					}
					// The graph is added right after creation, without waiting for its callback.
					DevicesAndGraphs.Add(graphDevice, graph);
				});
				// The reload notification is raised only when a graph was added or removed, and
				// only if the caller asked for it.
				if (changeDetected)
				{
					if (notity)
						NotifyReloadGraph();
				}
			}
		}

		private void SetDeviceProperty(Camera device, DeviceProperty property)
		{
			// Tags are always lower-cased. Values are lower-cased too, except user_password and
			// usb_device_id, whose case is kept; the USB id is Base64, where case is significant.
			if (property.Tag.ToLowerInvariant() == "user_password" || property.Tag.ToLowerInvariant() == "usb_device_id")
			{
				device.setProperty(property.Tag.ToLowerInvariant(), property.Value);
			}
			else
			{
				device.setProperty(property.Tag.ToLowerInvariant(), property.Value.ToLowerInvariant());
			}
		}

		public dramevan.IGraph FindGraph(int deviceId)
		{
			// Matches on the Camera's "id" property as text. When nothing matches, SingleOrDefault
			// returns a default KeyValuePair whose Value is null, so the caller gets null. More
			// than one match throws InvalidOperationException.
			KeyValuePair<Camera, IGraph> pair;
			lock (syncLog)
			{
				pair = DevicesAndGraphs.Where(pair1 => deviceId.ToString().Equals(pair1.Key.getCSharpProperty("id")))
					.SingleOrDefault();
			    return pair.Value;
			}
		}

		private void NotifyReloadGraph()
		{
			ReloadGraphsNotify = true;
		}

		private void NotifyRecording()
		{
			RecordingNotify = true;
		}

		/// <summary>
		/// Throws a WebFaultException with HTTP 409 Conflict when no session is open or when the id
		/// names a different session. It returns normally only for the current session.
		/// </summary>
		private void CheckSession(Guid simulationId)
		{
			//is a session active in the simulationmanager
			if (SessionInfo == null)
			{
				throw
					new WebFaultException<WebFaultExceptionMessage>(
						new WebFaultExceptionMessage()
						{
							Id = WebFaultExceptions.NoActiveSession,
							Message = "No active Session"
						}, HttpStatusCode.Conflict);
			}

			//is the session id matching the session active in the simulationmanager
			if (SessionInfo.SimulationGuid != simulationId)
			{
				throw
					new WebFaultException<WebFaultExceptionMessage>(
						new WebFaultExceptionMessage()
						{
							Id = WebFaultExceptions.SessionIdNotMatchingCurrentSession,
							Message = "The Session Id does not match the current Session"
						}, HttpStatusCode.Conflict);
			}
			Logger.Instance.LogTrace(LogFilter.SimulationManager, string.Format("Session with id {0} matched to current session", simulationId));
		}

		public void StartRecording(Guid simulationId)
		{
			Logger.Instance.LogTrace(LogFilter.SimulationManager, "StartRecording(simulationId: {0})", simulationId);

			lock (SimulationManager.syncLog)
			{
				// The start time, the first pause and the max-recording timer are updated before
				// the already-recording and disk-space checks, so those updates stand even when a
				// check then throws.
				CheckSession(simulationId);

				//always starts in paused.
				SessionInfo.RecordingStartedServerTime = DateTime.UtcNow;
				// Only the earliest pause is closed, and only if it has no end yet. StopRecording
				// adds a new open pause each time it runs.
				if (SessionInfo.Pauses.Count > 0)
				{
					//Update (first) pause
					var pause = SessionInfo.Pauses.OrderBy(x => x.Start).FirstOrDefault();
					if (pause != null)
					{
						if (!pause.End.HasValue)
							pause.End = DateTime.UtcNow;
					}
				}
				if (IsSaved == false)
				{
					IsSaved = true;
				}

				//Start recording timer / Reset alarm triggered by previous recording.
				_maxRecordingTimer.Start();

				if (IsRecording)
				{
					throw
						new WebFaultException<WebFaultExceptionMessage>(
							new WebFaultExceptionMessage()
							{
								Id = WebFaultExceptions.RecordingAlreadyStarted,
								Message = "Recording already started"
							}, HttpStatusCode.Conflict);
				}
				// Throws DiskSpaceToLowOnStart when IsFreeSpaceBelowRecordingThreshold is false.
				// The recording flag is raised first.
				if (!SystemHealthHelper.IsFreeSpaceBelowRecordingThreshold)
				{
					NotifyRecording();
					throw new WebFaultException<WebFaultExceptionMessage>(
							new WebFaultExceptionMessage()
							{
								Id = WebFaultExceptions.DiskSpaceToLowOnStart,
								Message = "StartRecordingDiskSpaceTooLow"
							}, HttpStatusCode.Conflict);
				}

				// Reloads the graphs so recording starts on the current device set. This also
				// takes a fresh unit of work when a container exists.
				LoadGraphs();

				var simulation = _unitOfWork.Simulation.Get(x => x.Id == simulationId, null, "Recordings").SingleOrDefault();
				foreach (var pair in DevicesAndGraphs)
				{
					var id = Guid.NewGuid();

					// Each graph writes to WorkingDirectory/<simulationId>/Recordings/<new
					// guid>.dramevan, and the same guid becomes the Recording id. This lets
					// GetRecordingPathAndFileName match a recording by its path.
					var path = Path.Combine(SiteConfiguration.WorkingDirectory(_unitOfWork), simulationId.ToString(), "Recordings",
						   id.ToString() + ".dramevan");

					Directory.CreateDirectory(Path.GetDirectoryName(path));
					pair.Value.setRecording(true, simulationId, path, (source, success) =>
					{
					});

					// A Recording row is saved, one save per graph, only for graphs that report no
					// error after setRecording. A failing graph leaves no row.
					if (!pair.Value.getError())
					{
						simulation.Recordings.Add(new Recording()
						{
							DeviceId = Convert.ToInt32(pair.Key.getCSharpProperty("id")),
							SimulationId = simulationId,
							Type = pair.Key.getCSharpProperty("mediatype"),
							StartTime = DateTime.UtcNow,
							Id = id,
							PathAndFilename = path
						});
						_unitOfWork.Simulation.Update(simulation);
						_unitOfWork.Save();
					}
				}


				// Set only after every graph was asked to record. The setter broadcasts to
				// CommentsHub and UpdateSessionStatus broadcasts to ServerStatusHub.
				IsRecording = true;
				_sessionTimer.Start();
				UpdateSessionStatus();
				NotifyRecording();
			}
		}

		public void StopRecording(Guid simulationId, bool forced = false)
		{
			if (Bootstrapper.Container != null)
			{
				_unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
			}

			Logger.Instance.LogTrace(LogFilter.SimulationManager, "StopRecording(simulationId: {0})", simulationId);

			lock (SimulationManager.syncLog)
			{
				// The max-recording timer stops even when the session check below then throws.
				_maxRecordingTimer.Stop();
				// forced skips the session check; SessionClose passes its own forced flag through
				// here.
				if (!forced)
				{
					CheckSession(simulationId);
				}

				//Always set second pause when stop recording. First pause is at start.
				if (SessionInfo != null)
				{
					SessionInfo.Pauses.Add(new Pause() { Start = DateTime.UtcNow });
				}
                // Graphs and database rows are touched only while a recording runs; otherwise the
                // call only stops the timer and adds a pause.
                if (IsRecording)
				{
					var simulation = _unitOfWork.Simulation.Get(x => x.Id == simulationId, null, "Recordings").SingleOrDefault();
					var stopEvents = new List<ManualResetEvent>();
                    foreach (var pair in DevicesAndGraphs)
					{
						ManualResetEvent stopEvent = new ManualResetEvent(false);
						stopEvents.Add(stopEvent);
						// Each graph sets its own event once it has stopped, and the wait below
						// collects them.
						pair.Value.setRecording(false, simulationId, string.Empty, (source, success) =>
						{
							stopEvent.Set();
						});
					}

					// Every recording of the simulation without an end gets the current time,
					// while recordings closed in earlier start/stop rounds keep theirs. This
					// happens before the wait, so EndTime marks when stopping was requested.
					simulation.Recordings.ToList().ForEach(recording =>
					{
						if (!recording.EndTime.HasValue)
							recording.EndTime = DateTime.UtcNow;

						_unitOfWork.Simulation.Update(simulation);
						_unitOfWork.Save();
					});
				  
					//Take max 10 seconds (upper limit)
					if (0 < stopEvents.Count() && !WaitHandle.WaitAll(stopEvents.ToArray(), 10000))
					{
						Logger.Instance.LogTrace(LogFilter.SimulationManager, "Wait for stop recording timedout!");
					}

					IsRecording = false;
					IsSaved = false;
					// Runs after the wait, so the handler sees the EndTime values saved above.
					var fileHandler = GetFileHandler(simulation.Id);
					fileHandler.AdjustRecordingTimes(_unitOfWork, simulation);
					_sessionTimer.Stop();
					NotifyRecording();
				}
			}
		}

        /// <summary>
        /// Synchronize all graphs in the simulation manager. This can be called continuously during the simulation to
        /// ensure that all graphs are drifting togheter.  This to avoid having to do expensive extra frame-processing on exit.
        /// </summary>
	    public void SynchronizeGraphs()
	    {
		    // Blocks the caller, while holding the shared lock, until every graph confirms
		    // synchronization or 10 seconds pass. A timeout is only logged.
		    lock (syncLog)
		    {
			    var stopevents = new List<ManualResetEvent>();
				foreach (var pair in DevicesAndGraphs)
		    	{
					ManualResetEvent stopEvent = new ManualResetEvent(false);
					stopevents.Add(stopEvent);
                    pair.Value.Synchronize(() =>
					{
						stopEvent.Set();
					});
                }

				//Take max 10 seconds (upper limit)
				if (0 < stopevents.Count() && !WaitHandle.WaitAll(stopevents.ToArray(), 10000))
				{
					Logger.Instance.LogTrace(LogFilter.SimulationManager, "Wait graph synchronization timedout!");
				}

		    }
	    }

		public bool CheckAndRecoverSimulation(Guid simulationGuid)
        {
			Logger.Instance.LogTrace(LogFilter.SimulationManager, "CheckAndRecoverSimulation(simulationId: {0})", simulationGuid);
		    // A sim viewer never recovers simulations and returns false.
		    if (SiteConfiguration.IsSimViewer)
			    return false;
            lock (SimulationManager.syncLog)
            {

				// Loads Files and Recordings for the handler. The handler comes from
				// GetFileHandler and stays cached for this id.
				var simulation = _unitOfWork.Simulation.Get(x => x.Id == simulationGuid,null,"Files,Recordings").SingleOrDefault();
				var handler = GetFileHandler(simulationGuid);

                return handler.CheckAndRecoverSimulation(_unitOfWork, simulation);
            }
        }

		public Guid CurrentOrCreateSimulation(bool checkDiskSpace, string hostname = "", string username = "")
		{
			// The disk check runs only when requested, and before the lock is taken.
			if (checkDiskSpace && !SystemHealthHelper.IsFreeSpaceBelowRecordingThreshold)
			{
				throw new WebFaultException<WebFaultExceptionMessage>(
						new WebFaultExceptionMessage()
						{
							Id = WebFaultExceptions.DiskSpaceToLowOnStart,
							Message = "StartRecordingDiskSpaceTooLow"
						}, HttpStatusCode.Conflict);
			}

			lock (syncLog)
			{
				// With no session open, a new one is made with an empty caller id and a default
				// client time. Otherwise the current id is returned, and hostname and user name
				// are not compared.
				if (SessionInfo == null)
				{
					return SessionCreate(Guid.Empty, default(DateTime), false, hostname, username);
				}
				return SessionInfo.SimulationGuid;
			}
		}

        public Guid SessionCreate(Guid callerId, DateTime clientTime, bool checkDiskSpace, string hostname, string username)
        {
			// Always make sure to remove the cached values first, incase the cache never expires
			HttpRuntime.Cache.Remove("CachedExceptions");
			var cachenow = DateTime.UtcNow;
			Logger.Instance.LogTrace(LogFilter.SimulationManager, "CreateSimulation");
			// Cleanup runs on every create, before the disk check and outside the lock.
			Dramevan.Web.Cleanup.CleanupHandler.Cleanup();

	        if (checkDiskSpace && !SystemHealthHelper.IsFreeSpaceBelowRecordingThreshold)
	        {
		        throw new WebFaultException<WebFaultExceptionMessage>(
				        new WebFaultExceptionMessage()
				        {
					        Id = WebFaultExceptions.DiskSpaceToLowOnStart,
					        Message = "StartRecordingDiskSpaceTooLow"
				        }, HttpStatusCode.Conflict);
	        }
		
            lock (syncLog)
            {
	            // An open session is replaced only when the same non-empty caller id asks again;
	            // an empty or different caller id gets 409 Conflict. Example: caller A owns the
	            // session and creates again, so the old session is closed without forcing (its own
	            // id passes CheckSession) and a new one starts.
	            if (SessionInfo != null)
                {
                    if (callerId == Guid.Empty)
                    {
                        throw new WebFaultException<WebFaultExceptionMessage>(new WebFaultExceptionMessage()
                                                                  {
                                                                      Id = WebFaultExceptions.SessionAlreadyStarted,
                                                                      Message = "Session already started"
                                                                  }, HttpStatusCode.Conflict);
                    }
                    else
                    {
                        if (callerId == SessionInfo.CallerGuid)
                        {
                            SessionClose(SessionInfo.SimulationGuid);
                        }
                        else
                        {
                            throw new WebFaultException<WebFaultExceptionMessage>(new WebFaultExceptionMessage()
                                {
                                    Id = WebFaultExceptions.SessionStartedFromAnotherCallerId,
                                    Message = "Session already started with another callerId"
                                }, HttpStatusCode.Conflict);
                        }
                    }
                }
				// cachenow was taken at entry, before the cleanup and the wait for the lock, and
				// is passed as the server time.
				SessionInfo = new SessionInfo(callerId, clientTime, cachenow, SiteConfiguration.WorkingDirectory(_unitOfWork), hostname, username);	 
            
				var serverConfig = _unitOfWork.ServerConfig.Get().FirstOrDefault();
				SimulationFileHandler fileHandler = GetFileHandler(SessionInfo.SimulationGuid);

				string serverName;
				// A ServerName from the configuration wins. The machine name is used when there is
				// no config row or its name is empty.
				if (serverConfig != null && !string.IsNullOrEmpty(serverConfig.ServerName))
				{
					serverName = serverConfig.ServerName;
				}
				else
				{
					serverName = Environment.MachineName;

				}

				// The simulation row is saved before the status broadcast.
				fileHandler.SaveSimulationToDb(_unitOfWork, serverName);
				Logger.Instance.LogTrace(LogFilter.SimulationManager, "Simulation entity saved");
				Logger.Instance.LogTrace(LogFilter.SimulationManager, "Simulation Created with id: {0}", SessionInfo.SimulationGuid);
				UpdateSessionStatus();
				return this.SessionInfo.SimulationGuid;
            }
        }

		public void KeepAlive()
		{
			Logger.Instance.LogTrace(LogFilter.SimulationManager, "KeepAlive started");
			try
			{
				lock (syncLog)
				{
					// Touches the database with a single query under the shared lock; the result
					// only feeds the trace.
					Simulation sim = _unitOfWork.Simulation.Get().FirstOrDefault();
					if (sim != null)
						Logger.Instance.LogTrace(LogFilter.SimulationManager, "KeepAlive result: " + sim.Name);
				}
			}
			catch (Exception ex)
			{
				// Logged to both loggers and rethrown, so the caller still sees the failure.
				LoggerManager.LogException(ex);
				Logger.Instance.LogException(ex, "Exception in KeepAlive");
				throw ex;
			}
			Logger.Instance.LogTrace(LogFilter.SimulationManager, "KeepAlive finished");
		}


		/// <summary>
		/// Closes a simulation.
		/// </summary>
		/// <param name="simulationId">The Session ID</param>
		public void SessionClose(Guid simulationId, bool forced = false, bool setActive = false, bool maxRecordingTime = false)
		{
			lock (SimulationManager.syncLog)
			{
                try
                {
					//take control if we are trying to close a virgin SimulationManager on simviewer.
					if (SiteConfiguration.IsSimViewer && SessionInfo == null)
						return;

		            // forced skips CheckSession, and the same flag is passed on to StopRecording.
		            if (!forced)
		            {
                        CheckSession(simulationId);
		            }
				
                    Logger.Instance.LogTrace(LogFilter.SimulationManager, "CloseSimulation(simulationId: {0})", simulationId);
                    // StopRecording takes syncLog again on this thread, which re-entry allows. It
                    // also replaces _unitOfWork when a container exists, so the queries below use
                    // that instance.
                    StopRecording(simulationId, forced);
                    SimulationFileHandler fileHandler = GetFileHandler(simulationId);
                    var simulation = _unitOfWork.Simulation.Get(x => x.Id == simulationId, null, "Files").SingleOrDefault();
			
                    if (simulation != null)
                    {
                        // Every stored file is run through the parser before the activity XML is
                        // written.
                        var parser = new DramevanFileParserHandler(_unitOfWork, simulationId, this);

                        List<Dramevan.Poco.File> allfiles = simulation.Files.CloneBySerialize().ToList();
                        foreach (Dramevan.Poco.File file in allfiles)
                        {
                            parser.ParseFile(file.OrgPath);
                        }

                        //Create SA - update as active when compression and unlocked - inactive when locked
                        fileHandler.CreateOrUpdateSimulationActivityXml(_unitOfWork, simulation, setActive);

                        // These run after StopRecording, so the recordings they read already carry
                        // the end times it set.
                        fileHandler.AddRecordingsToSimulationAcitivtyXml(_unitOfWork, simulationId);
                        fileHandler.AddCommentsAndUpdateTimestampsEventLog(_unitOfWork, simulationId);
                    }


                    // The snapshot is added in every configuration except the sim viewer.
                    if (!SiteConfiguration.IsSimViewer)
                    {
                        //always except simviewer
                        fileHandler.AddSnapshot(_unitOfWork, simulationId, "Snapshot.jpeg", false);
                    }

                    // SessionInfo is cleared before UpdateSessionStatus, so the broadcast reports
                    // no active session and uses the simulationId passed here. Its
                    // maxRecordingTime flag tells clients whether the timer ended the session.
                    SessionInfo = null;
                    RemoveFileHandler(simulationId);
                    _sessionTimer.Stop();
                    _sessionTimer.Reset();
                    UpdateSessionStatus(maxRecordingTime, simulationId.ToString());
                    NotifyRecording();
                    if (_commentsHub != null)
					    _commentsHub.Clients.All.setSessionEnded();
                }
                catch (Exception ex)
                {
                    // Any failure is logged and rethrown, so the state reset above is skipped when
                    // an earlier step throws.
                    LoggerManager.LogException(ex);
                    Logger.Instance.LogException(ex, "Exception in SessionClose");
                    throw ex;
                }
			}
		}

		private static Image resizeImage(Image imgToResize, Size size)
		{
			// Crops a centred horizontal band matching the target aspect ratio and scales it into
			// size. Example: 640x480 to 320x180 gives ratio 1.333, newratio 1.778 and delta 0.75.
			// The crop starts at y = 240 × 0.25 = 60 with height 480 × 0.75 = 360, so a 640x360
			// area is scaled to 320x180.
			double ratio = (double)imgToResize.Width / (double)imgToResize.Height;
			double newratio = (double)size.Width / (double)size.Height;
			double delta = ratio / newratio;
			// imgToResize.Height / 2 is integer division, so an odd height drops half a pixel
			// before the multiplication.
			int newheight = (int)(imgToResize.Height / 2 * (1 - delta));
			int newimageheight = (int)(imgToResize.Height * delta);
			Rectangle dimage = new Rectangle(0, 0, size.Width, size.Height);
			Rectangle crop = new Rectangle(0, newheight, imgToResize.Width, newimageheight);

			Bitmap b = new Bitmap(size.Width, size.Height);
			Graphics g = Graphics.FromImage((Image)b);

			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			g.DrawImage(imgToResize, dimage, crop, GraphicsUnit.Pixel);
			g.Dispose();

			return (Image)b;
		}

		public void AddFile(Guid simulationId, string filename, Stream stream, bool recover = false)
		{
			lock (SimulationManager.syncLog)
			{
				// Delegates to the cached handler for the simulation, creating one if needed,
				// under the shared lock.
				SimulationFileHandler fileHandler = GetFileHandler(simulationId);
				fileHandler.AddFile(_unitOfWork, simulationId, filename, stream, recover: recover);
			}
		}

		public string GetRecordingPathAndFileName(Guid recordingId)
		{
			lock (syncLog)
			{
				string pathAndFilename = "";
				try
				{
					string recordingIdText = recordingId.ToString();
					// Scans every recording in memory. A recording matches if it has the id itself
					// or a path containing the id text, since StartRecording names each file after
					// its recording id. The first match wins.
					foreach (Recording recording in _unitOfWork.Recordings.Get())
					{
						if (recordingId.CompareTo(recording.Id) == 0 || recording.PathAndFilename.Contains(recordingIdText))
						{
							Logger.Instance.LogTrace(LogFilter.SimulationManager, string.Format("Simulation.Id : {0}, Recording.Id : {1}, Recording.PathAndFilename : {2}",
								recording.SimulationId.ToString(), recording.Id.ToString(), recording.PathAndFilename));
							pathAndFilename = recording.PathAndFilename;
							break;
						}
					}

					// A missing recording throws a plain Exception, which the catch below logs and
					// rethrows.
					if (string.IsNullOrEmpty(pathAndFilename))
					{
						Logger.Instance.LogTrace(LogFilter.SimulationManager, string.Format("Recording with Id {0} not found !", recordingId));
						throw new Exception(string.Format("Recording with Id {0} not found !", recordingId));
					}

					Logger.Instance.LogTrace(LogFilter.SimulationManager, string.Format("Recording with Id {0} was found at {1}", recordingId, pathAndFilename));
					return pathAndFilename;
				}
				catch (Exception ex)
				{
					LoggerManager.LogException(ex);
					Logger.Instance.LogException(ex, "Exception in GetRecordingPathAndFileName");
					throw ex;
				}
			}
		}

		public void Shutdown()
		{
			lock (syncLog)
			{
				// Asks every graph to shut down and waits at most 10 seconds for all callbacks.
				// The dictionary is cleared whether or not they finished.
				if (DevicesAndGraphs.Count != 0)
				{
					var shutdownEvents = new List<ManualResetEvent>();
					foreach (var pair in DevicesAndGraphs)
					{
						ManualResetEvent shutdownEvent = new ManualResetEvent(false);
						shutdownEvents.Add(shutdownEvent);
						pair.Value.Shutdown(() =>
						{
							shutdownEvent.Set();
						});
					}

					//Take max 10 seconds (upper limit)
					if (0 < shutdownEvents.Count && !WaitHandle.WaitAll(shutdownEvents.ToArray(), 10000))
					{
						Logger.Instance.LogTrace(LogFilter.SimulationManager, "Shutdown graphs timed out while waiting for shutdown complete.");
					}
				}
				DevicesAndGraphs.Clear();
			}
		}

		public void ImportVideoSession(Guid id, Guid videoFragmentSession, int timestamp)
		{
			try
			{
				// Only the current session may receive imports. This check and the writes below
				// run without syncLog.
				CheckSession(id);
				Logger.Instance.LogTrace(LogFilter.SimulationManager, "ImportVideoSession");
		
				var simulation = _unitOfWork.Simulation.Get(x => x.Id == id,null,"Recordings").SingleOrDefault();
				var sourceSimulation =
					_unitOfWork.Simulation.Get(x => x.Id == videoFragmentSession,null,"Recordings").SingleOrDefault();
				// Each source recording is cloned, then given a new id and a null Device before
				// being added to the target simulation.
				if (sourceSimulation.Recordings != null)
				{
					foreach(var recording in sourceSimulation.Recordings)
					{
						var newRecording = recording.CloneBySerialize();
						newRecording.Device = null;
						newRecording.Id = Guid.NewGuid();
						simulation.Recordings.Add(newRecording);
					}
				}

				//copy comments as well
				var comments = _unitOfWork.Comments.GetAllNoTracking().Where(x => x.SimulationId == sourceSimulation.Id).ToList();
				foreach (var comment in comments)
				{
					comment.SimulationId = simulation.Id;
					_unitOfWork.Comments.Insert(comment);
				}

				_unitOfWork.Simulation.Update(simulation);
				_unitOfWork.Save();
				
			}
			catch (Exception ex)
			{
				LoggerManager.LogException(ex);
				Logger.Instance.LogException(ex, "Exception in ImportVideoSession");
				throw;
			}
			Logger.Instance.LogTrace(LogFilter.SimulationManager, "ImportVideoSession Done");
		}


		private void CreateOrUpdateSimulationActivityXml(Simulation simulation, bool recover = false)
		{
			// When the simulation has no SimulationActivity.xml, a new one with Created, the name,
			// an empty Description, ServerName and an empty Recordings element is added through
			// AddFile under the protected name. When the file exists, it is rewritten only if it
			// lacks ServerName, which is then inserted after Description.
			var simulationActivityFile = Protect.GetSimulationFileStruct(simulation.Files, "SimulationActivity.xml");

			if (simulationActivityFile == null)
			{
				XDocument simulationActivity = new XDocument(
					new XElement("Simulation",
						new XAttribute("Created", DateTime.UtcNow),
						new XElement("SimulationName", simulation.Name),
						new XElement("Description"),
						new XElement("ServerName", simulation.ServerName),
						new XElement("Recordings")));
				var msa = new MemoryStream();
				try
				{
					simulationActivity.Save(msa);
					// The stream is rewound after saving, so AddFile reads it from the start.
					msa.Seek(0, SeekOrigin.Begin);
					AddFile(simulation.Id, Protect.GetProtectedFileName("SimulationActivity.xml"), msa, recover:recover);
				}
				finally
				{
					if (msa != null) msa.Dispose();
				}
			}
			else
			{
				DebriefViewerService dvs = new DebriefViewerService(_unitOfWork,this);
				XDocument simulationActivity = XDocument.Load(Protect.ReadSimulationFileFromFile(simulationActivityFile.ServerPath));
				if (simulationActivity.Root.Element("ServerName") == null)
				{
					simulationActivity.Root.Element("Description").AddAfterSelf(new XElement("ServerName", simulation.ServerName));

					var sa = dvs.GetSimulationActivityCatalogFromDb(simulation.Id);
					var msa = new MemoryStream();
					try
					{
						simulationActivity.Save(msa);
						msa.Seek(0, SeekOrigin.Begin);
						// The write-back passes the catalog's current ChangeDate together with the
						// new time.
						dvs.PutSimulationActivityFileInDb(simulation.Id, simulationActivityFile.OrgPath, sa.ChangeDate, DateTime.UtcNow,msa);
					}
					finally
					{
						if (msa != null) msa.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Add recordings and time stamps of Simulation Activity file
		/// </summary>
		/// <param name="simulationId"></param>
		private void AddRecordingsToSimulationAcitivtyXml(Guid simulationId)
		{
			DebriefViewerService dvs = new DebriefViewerService(_unitOfWork, this);

			// Recordings are loaded with Device and DeviceProperties so the device name and media
			// type can be read.
			var simulation = _unitOfWork.Simulation.Get(x => x.Id == simulationId, null, "Recordings.Device.DeviceProperties").SingleOrDefault();

			var sa = dvs.GetSimulationActivityCatalogFromDb(simulation.Id);
			// The activity file is found in the catalog by case-insensitive name.
			var pathAndfileName = sa.PathAndFileNames.SingleOrDefault(x => x.ToLowerInvariant() == "SimulationActivity.xml".ToLowerInvariant());
			XDocument simulationActivity = XDocument.Load(dvs.GetSimulationActivityFileFromDb(simulation.Id, pathAndfileName));

			foreach (var recording in simulation.Recordings)
			{
				// Keeps one Device element per device id, each holding one File element per
				// recording. Start and End are Windows file times (100-ns ticks since 1601, UTC).
				// Every device needs exactly one brand_name and one mediatype property, and every
				// recording needs an EndTime.
				if (simulationActivity.Root.Element("Recordings").Elements("Device").Where(x => x.Attribute("Id").Value == recording.Device.Id.ToString()).Count() == 0)
				{
					simulationActivity.Root.Element("Recordings").Add(
						new XElement("Device",
							new XAttribute("Id", recording.Device.Id),
							new XAttribute("DeviceName", recording.Device.DeviceProperties.Where(x => x.Tag == "brand_name").SingleOrDefault().Value),
							new XAttribute("MediaType", recording.Device.DeviceProperties.Where(x => x.Tag == "mediatype").SingleOrDefault().Value.ToLowerInvariant()),
							new XElement("Files",
								new XElement("File",
									new XAttribute("Id", recording.Id),
									new XAttribute("Start", recording.StartTime.ToFileTimeUtc()),
									new XAttribute("End", recording.EndTime.Value.ToFileTimeUtc())))
							));
				}
				else
				{
					// An existing Device element for this device gets the new File element
					// appended to its Files.
					var device = simulationActivity.Root.Element("Recordings").Elements("Device").Where(x => x.Attribute("Id").Value == recording.Device.Id.ToString()).SingleOrDefault().Element("Files");
					device.Add(
						new XElement("File",
							new XAttribute("Id", recording.Id),
							new XAttribute("Start", recording.StartTime.ToFileTimeUtc()),
							new XAttribute("End", recording.EndTime.Value.ToFileTimeUtc())));

				}
			}
			//update created timestamp to began at first recording.
			if (simulation.Recordings.Count > 0)
			{
				// Created is moved to the earliest StartTime, both in the XML and on the database
				// row. Example: recordings starting at 10:05 and 10:02 make Created 10:02.
				var first = simulation.Recordings.OrderBy(x => x.StartTime).FirstOrDefault().StartTime;
				simulationActivity.Root.Attribute("Created").SetValue(first);
				simulation.Created = first;
				_unitOfWork.Simulation.Update(simulation);
				_unitOfWork.Save();
			}



			var msa = new MemoryStream();
			try
			{
				simulationActivity.Save(msa);
				// Rewound after saving, so the whole document is stored.
				msa.Seek(0, SeekOrigin.Begin);
				dvs.PutSimulationActivityFileInDb(simulation.Id, pathAndfileName, sa.ChangeDate, DateTime.UtcNow, msa);
			}
			finally
			{
				if (msa != null) msa.Dispose();
			}

		}

		/// <summary>
		/// Add comments to the event log of the simulation
		/// </summary>
		/// <param name="simulationId"></param>
		public void AddCommentsAndUpdateTimestampsEventLog(Guid simulationId)
		{
			DebriefViewerService dvs = new DebriefViewerService(_unitOfWork, this);

			// A missing EventLog.xml is not an error. A new log is started, dated from the
			// earliest recording start, or from the simulation's Created time when there are no
			// recordings.
			var sa = dvs.GetSimulationActivityCatalogFromDb(simulationId);
			var pathAndfileName = sa.PathAndFileNames.Where(x => x.ToLowerInvariant() == "EventLog.xml".ToLowerInvariant()).FirstOrDefault();

			//get a log representation of the saved file
			var log = new Log();
			if (pathAndfileName != null)
			{
				log.FromXmlStream(dvs.GetSimulationActivityFileFromDb(simulationId, pathAndfileName));
			}
			else
			{
				pathAndfileName = "EventLog.xml";
				var sim = _unitOfWork.Simulation.Get(x => x.Id == simulationId,null,"Recordings").SingleOrDefault();
				var firstrecstart = sim.Created;
				if (sim.Recordings.Count > 0)
				{
					firstrecstart = sim.Recordings.OrderBy(x => x.StartTime).FirstOrDefault().StartTime;
				}
				log.SessionDateTime_UTC = new XmlDateTime(firstrecstart);
				log.GeneratedBy = "SIMVIEWSERVER";
			}

			// Comments are merged only when the simulation has any.
			if (_unitOfWork.Comments.GetAll().Where(x => x.SimulationId == simulationId).Count() > 0)
			{
				DramevanPlayer.Helpers.LogHelper.AddComments(log, _unitOfWork.Comments.GetAll().Where(x => x.SimulationId == simulationId).ToList());
			}

			// Reads SessionInfo, so this method needs an open session. Missing timestamps are
			// filled in relative to the server time recorded by StartRecording.
			DramevanPlayer.Helpers.LogHelper.UpdateMissingTimestamps(log, SessionInfo.RecordingStartedServerTime);

			var mel = new MemoryStream();
			log.ToXmlStream(mel);
			mel.Seek(0, SeekOrigin.Begin);
			dvs.PutSimulationActivityFileInDb(simulationId, pathAndfileName, sa.ChangeDate, DateTime.UtcNow, mel);
		}

		/// <summary>
		/// Check to see if the devices props match the poco device
		/// </summary>
		/// <param name="pocoDevice"></param>
		/// <param name="dramevanCamera"></param>
		/// <returns></returns>
		private static bool DevicePropertyChanged(Device pocoDevice, Camera dramevanCamera)
		{
			// Compares each database property with the Camera's value case-insensitively, counting
			// a null on either side as empty, and returns true at the first mismatch. This suits
			// SetDeviceProperty's lower-casing: a stored "HD" against a camera value "hd" counts
			// as unchanged. Properties that exist only on the Camera are not compared.
			foreach (var property in pocoDevice.DeviceProperties)
			{
				var devicePropertiesValue = (dramevanCamera.getCSharpProperty(property.Tag) ?? string.Empty).ToLowerInvariant();
				var pocoPropertyValue = (property.Value ?? string.Empty).ToLowerInvariant();
				if (!devicePropertiesValue.Equals(pocoPropertyValue))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// From http://msdn.microsoft.com/library/system.security.cryptography.md5.aspx
		/// </summary>
		private static string CalculateMD5Hash(string input)
		{
			// step 1, calculate MD5 hash from input
			System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
			// ASCII encoding replaces each non-ASCII character with '?', so inputs that differ
			// only in such characters hash alike.
			byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
			byte[] hash = md5.ComputeHash(inputBytes);

			// step 2, convert byte array to hex string
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < hash.Length; i++)
			{
				// "X2" gives two upper-case hex digits per byte, so the 16-byte hash always
				// becomes 32 characters.
				sb.Append(hash[i].ToString("X2"));
			}
			return sb.ToString();
		}

		public static string GetSimulationToken(string id)
		{
			// The token is the hash of the id followed by the salt constant, so the same id always
			// yields the same token.
			return CalculateMD5Hash(id + SimulationManager.salt);
		}


		/// <summary>
		/// Adds the comment to the simulation.
		/// </summary>
		/// <param name="comment">The comment.</param>
		public void AddCommentToSimulation(Comment comment)
		{
			lock (syncLog)
			{
				// Inserted and saved at once under the shared lock; the comment's SimulationId is
				// used exactly as given.
				_unitOfWork.Comments.Insert(comment);
				_unitOfWork.Save();
			}
		}

		public List<Comment> GetSimulationComments()
		{
			// Needs an open session, since the filter reads SessionInfo.SimulationGuid. Comments
			// are returned ordered by CommentSubmittedMilliseconds.
			var comments = _unitOfWork.Comments.GetAll().Where(x => x.SimulationId == SessionInfo.SimulationGuid).OrderBy(x => x.CommentSubmittedMilliseconds).ToList();
			return comments;
		}
	}
}
