/*
 * Builds a status snapshot of the simulation session for the web layer: recording and save flags,
 * elapsed recording time, active system notifications, session identifiers and per-device
 * messages. One lazily created instance wraps the simulation manager resolved from the container.
 * DBInitDone clears a process-wide flag that GetStatus reports as IsInitializing.
 */
using System;
using System.Web;

using Unity;

using Dramevan.Web.JsonModel;
using dramevan;
using dramevan.util;

namespace Dramevan.Web.Helpers
{
    public class StatusManager
    {
        private static StatusManager _instance;
        private static readonly object _locker = new object();
        /// <summary>
        /// Static, yet assigned by the private constructor, which runs once when Instance first
        /// creates the object.
        /// </summary>
        private static ISimulationManager _simulationManager;
        /// <summary>
        /// Starts true, so every status reports initializing until DBInitDone is called, and no
        /// code sets it back to true.
        /// </summary>
        private static Boolean IsInitializingDB = true;

        private StatusManager(ISimulationManager simulationManager)
        {
            _simulationManager = simulationManager;
        }

        public static StatusManager Instance
        {
            get
            {
                // The lock means concurrent first calls create and resolve only one instance.
                lock (_locker)
                {
                    if (_instance == null)
                    {
                        var simulationManager = Bootstrapper.Container.Resolve<ISimulationManager>();
                        _instance = new StatusManager(simulationManager);
                    }
                    return _instance;
                }
            }
        }

        public void DBInitDone()
        {
            IsInitializingDB = false;
        }

        /// <summary>
        /// Matching is case-insensitive; null or any other name, such as "warnings", yields None,
        /// which lists every device.
        /// </summary>
        private FilterType SetFilterType(string filterName)
        {
            if (filterName == null)
                return FilterType.None;

            switch (filterName.ToLowerInvariant())
            {
                case "errorsonly":
                    return FilterType.ErrorsOnly;
                default:
                    return FilterType.None;
            }
        }

        public SimViewStatus GetStatus(String filterName)
        {
            FilterType filter = SetFilterType(filterName);
            SimViewStatus status = new SimViewStatus();
            status.Created = DateTime.Now;            
            status.IsRecording = _simulationManager.IsRecording;    
            status.IsSessionSaved = _simulationManager.IsSaved;
            status.IsInitializing = IsInitializingDB;
            status.ElapsedRecordingTimeMilliseconds = _simulationManager.ElapsedRecordingTime.TotalMilliseconds;
            // Each shown system notification becomes a Warning carrying the same Id and message.
            if (SystemHealthHelper.HasSystemNofications)
            {
                foreach (var sysNotif in SystemHealthHelper.ActiveSystemNotifications)
                {
                    var warning = new Warning();
                    warning.Id = sysNotif.Id;
                    warning.Message = sysNotif.Message;
                    status.Warnings.Add(warning);
                }
            }

            if (_simulationManager.SessionInfo != null)
            {
                status.SimulationId = _simulationManager.SessionInfo.SimulationGuid;
                status.CallerId = _simulationManager.SessionInfo.CallerGuid;

                // A session whose simulation GUID is empty is reported as not running, though its
                // ids are still copied.
                if (status.SimulationId != Guid.Empty)
                    status.IsSimulationRunning = true;
            }
            foreach (var videoAndGraph in _simulationManager.DevicesAndGraphs)
            {
                var graph = videoAndGraph.Value;
                var error = graph.getError();
                // With ErrorsOnly, only graphs reporting an error produce an entry; with None,
                // every device is listed.
                if (error || filter == FilterType.None)
                {
                    var camera = videoAndGraph.Key;
                    string message = string.Empty;
                    graph.getStatusMessage(out message);

                    var deviceStatus = new DeviceStatus();
                    deviceStatus.Message = message;                    
                    string cname = string.Empty;
                    // From cscwrapper, setProperty 'display_name'
                    if (camera.getCSharpProperty("display_name") != null)
                        cname = camera.getCSharpProperty("display_name");
                    // The name stays empty when the camera has no display_name property.
                    deviceStatus.Name = cname;
                    status.Devices.Add(deviceStatus);
                }
            }

            return status;
        }
    }
}
