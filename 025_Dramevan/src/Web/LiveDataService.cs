/*
 * Pushes live device and recording status to connected duplex clients. A newly connected session
 * receives the active device list and a status snapshot, while a one-second timer polls two notify
 * flags on the shared simulation manager and broadcasts a message for whichever is set. Events
 * raised by the manager are forwarded to all clients as soon as they fire.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Dramevan.Poco;
using Dramevan.Repositories.Interfaces;
using Dramevan.Web.Helpers;
using Dramevan.Web.Helpers.CustomEventArgs;
using Dramevan.Web.Service;
using Dramevan.Web.Service.Messages;
using Microsoft.Practices.Unity;
using Dramevan.Shared;
using Dramevan.Web.Service.ServiceBehaviors;
using System.ServiceModel.Activation;
using Dramevan.Poco.Enum;
using CSharp.Library.Log;

namespace Dramevan.Web
{
    [ServiceErrorBehavior(typeof(ErrorHandler))]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class LiveDataService : DuplexService
	{
        /// <summary>
        /// Fires first after one second and then every second on a thread-pool thread, calling
        /// LiveDataUpdate.
        /// </summary>
        private Timer _liveDataTimer;
        private ISimulationManager _sessionManager;

        public LiveDataService()
        {
            _liveDataTimer = new Timer(LiveDataUpdate, null, 1000, 1000);
			_sessionManager = Bootstrapper.Container.Resolve<ISimulationManager>();
            // An HTML update event becomes a broadcast UpdateHtmlMessage; error events forward the
            // event's ErrorMessage to every client.
            _sessionManager.UpdateHtmlEvent += (s, e) => { PushToAllClients(new UpdateHtmlMessage()); };
            _sessionManager.ErrorMessageEvent += (s, e) => { PushToAllClients(e.ErrorMessage); };
        }
        protected override void OnConnected(string sessionId)
        {
            try
            {
                // Graphs are loaded before devices are queried, so a load failure skips the device
                // list and falls through to the error status below.
                _sessionManager.LoadGraphs(false, SiteConfiguration.IsSimViewer && !_sessionManager.IsRemoteRecording);
                using (var unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>())
                {
                    // Only devices that are active and not deleted are sent, with their
                    // DeviceProperties included.
                    var deviceMessage = new DeviceMessage
                    {
                        Devices =
                            unitOfWork.Device.Get(x => x.Active == true && x.Deleted == false, null, "DeviceProperties").ToList()
                    };
                    PushMessageToClient(sessionId, deviceMessage);
                    var message = new ServerStatusMessage
                    {
                        IsRecording = _sessionManager.IsRecording,
                        SimulationId = _sessionManager.GetSimulationId(),
                        ClientsConnected = NumberOfClientsConntected(),
                        ErrorMessage = "",
                        ElapsedRecording =  _sessionManager.ElapsedRecordingTime
                    };
                    PushMessageToClient(sessionId, message);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogException(ex, "Exception when loading graph");
                LoggerManager.LogException(ex);
                // The error status carries the resource text followed by the exception message and
                // leaves ElapsedRecording unset.
                var message = new ServerStatusMessage
                {
                    IsRecording = _sessionManager.IsRecording,
                    SimulationId = _sessionManager.GetSimulationId(),
                    ClientsConnected = NumberOfClientsConntected(),
                    ErrorMessage = AppResources.LiveDataService_FailedToLoadGraphsErrorMessage + ex.Message
                };
                PushMessageToClient(sessionId, message);
            }

            // Called on both the success and the failure path.
            base.OnConnected(sessionId);
        }

        private void LiveDataUpdate(object o)
        {
            // A pending reload takes precedence; when both flags are set, the recording status
            // waits for a later tick.
            if(_sessionManager != null && _sessionManager.ReloadGraphsNotify)
            {
                using (var unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>())
                {

                    var message = new DeviceMessage
                                      {
                                          Devices =
                                              unitOfWork.Device.Get(
                                              x => x.Active == true && x.Deleted == false, null, "DeviceProperties").ToList()
                                      };
                    // The flag is cleared once the device list is built and before the broadcast.
                    _sessionManager.ReloadGraphsNotify = false;
                    PushToAllClients(message);
                }
            }
            else if (_sessionManager != null && _sessionManager.RecordingNotify)
            {
                var message = new ServerStatusMessage
                { 
                    IsRecording = _sessionManager.IsRecording,
                    SimulationId = _sessionManager.GetSimulationId(),
                    ClientsConnected = NumberOfClientsConntected(),
                    ElapsedRecording = _sessionManager.ElapsedRecordingTime
                };
                // Cleared before pushing, as in the reload branch.
                _sessionManager.RecordingNotify = false;
                PushToAllClients(message);
            }
        }
    }
}
