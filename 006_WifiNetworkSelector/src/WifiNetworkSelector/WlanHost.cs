using VirtualRouter.Wlan.WinAPI;
using WifiNetworkSelector;

namespace WlanHost
{
    /// <summary>
    /// The hosted network of this computer, through the wizard's WlanManager.
    /// IsHostedNetworkStarted tells what the last QueryStatus found.
    /// </summary>
    public static class Manager
    {
        /// <summary>
        /// Only QueryStatus updates this. Starting or stopping does not, so IsHostedNetworkStarted
        /// reflects the last query, not the last command.
        /// </summary>
        private static WLAN_HOSTED_NETWORK_STATE state;

        public static bool IsHostedNetworkStarted
        {
            get { return state == WLAN_HOSTED_NETWORK_STATE.wlan_hosted_network_active; }
        }

        public static WLAN_HOSTED_NETWORK_STATUS QueryStatus()
        {
            // The manager is fetched anew on every call.
            WLAN_HOSTED_NETWORK_STATUS status = HostedNetworkViewModel.GetWlanManager().QueryStatus();
            state = status.HostedNetworkState;
            return status;
        }

        public static void QueryConnectionSettings(out string ssid, out int maxPeers)
        {
            HostedNetworkViewModel.GetWlanManager().QueryConnectionSettings(out ssid, out maxPeers);
        }

        public static void StartHostedNetwork()
        {
            HostedNetworkViewModel.GetWlanManager().StartHostedNetwork();
        }

        public static void StopHostedNetwork()
        {
            HostedNetworkViewModel.GetWlanManager().StopHostedNetwork();
        }
    }
}
