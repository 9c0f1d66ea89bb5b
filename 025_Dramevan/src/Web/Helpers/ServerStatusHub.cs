/*
 * A SignalR hub that sends the current session and recording state from the simulation manager to
 * each client as it connects, and lets clients ask whether recording is remote and whether the
 * site is a viewer.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using Unity;
using System.Threading.Tasks;

namespace Dramevan.Web.Helpers
{
    [HubName("ServerStatusHub")]
    public class ServerStatusHub : Hub
    {
        private ISimulationManager _simulationManager;

        public ServerStatusHub(ISimulationManager simulationManager)
        {
            _simulationManager = simulationManager;
        }
        
        /// <summary>
        /// A factory that builds the hub with the simulation manager resolved from the given Unity
        /// container.
        /// </summary>
        public static object CreateServerStatusHub(IUnityContainer p)
        {
            var hub = new ServerStatusHub(p.Resolve<ISimulationManager>());
            return hub;
        }

        public override Task OnConnected()
        {
            string startedByHostname = string.Empty;
            string startedByUsername = string.Empty;

            // When no session information exists, the hostname and username are sent as empty
            // strings.
            if(_simulationManager.SessionInfo != null) 
            {
                startedByHostname = _simulationManager.SessionInfo.StartedByHostname;
                startedByUsername = _simulationManager.SessionInfo.StartedByUsername;
            }

            Clients.Caller.setRecordingStatus(_simulationManager.IsSessionActive,
                _simulationManager.IsRecording, startedByHostname, startedByUsername, false,
                string.Empty);
            // Calling the base implementation keeps SignalR's default connection handling after
            // the state has been pushed.
            return base.OnConnected();
        }

        [HubMethodName("IsOperatedRemotely")]
        public bool IsOperatedRemotely() { return _simulationManager.IsRemoteRecording; }

        [HubMethodName("IsSimViewer")]
        public bool IsSimViewer() { return SiteConfiguration.IsSimViewer; }
    }
}
