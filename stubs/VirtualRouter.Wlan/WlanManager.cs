// Stand-in for VirtualRouter.Wlan, the wrapper of the Windows hosted network (the WlanHostedNetwork
// calls of wlanapi.dll), which does not exist here. This machine has no hosted network: its state
// is unavailable and it cannot be started. The SSID, peer count and key that the programs set are
// kept, as Windows keeps them, in a file in the user's application data; like Windows, it refuses a
// key (a passphrase) outside 8 to 63 characters.
using System;
using System.IO;
using VirtualRouter.Wlan.WinAPI;

namespace VirtualRouter.Wlan.WinAPI
{
    public enum WLAN_HOSTED_NETWORK_STATE
    {
        wlan_hosted_network_unavailable,
        wlan_hosted_network_idle,
        wlan_hosted_network_active
    }

    public struct WLAN_HOSTED_NETWORK_STATUS
    {
        public WLAN_HOSTED_NETWORK_STATE HostedNetworkState;
        public Guid IPDeviceID;
    }
}

namespace VirtualRouter.Wlan
{
    public class WlanManager
    {
        private static readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VirtualRouter.Wlan", "HostedNetwork.txt");

        public WLAN_HOSTED_NETWORK_STATUS QueryStatus()
        {
            return new WLAN_HOSTED_NETWORK_STATUS { HostedNetworkState = WLAN_HOSTED_NETWORK_STATE.wlan_hosted_network_unavailable };
        }

        public void QueryConnectionSettings(out string ssid, out int maxPeers)
        {
            string[] kept = Read();
            ssid = kept[0];
            maxPeers = int.Parse(kept[1]);
        }

        public void SetConnectionSettings(string ssid, int maxPeers)
        {
            string[] kept = Read();
            kept[0] = ssid;
            kept[1] = maxPeers.ToString();
            Write(kept);
        }

        public void QuerySecondaryKey(out string key, out bool isPassPhrase, out bool isPersistent)
        {
            key = Read()[2];
            isPassPhrase = true;
            isPersistent = true;
        }

        public void SetSecondaryKey(string key)
        {
            if (key == null || key.Length < 8 || key.Length > 63)
                throw new System.ComponentModel.Win32Exception(87, "The hosted network's key must have 8 to 63 characters.");
            string[] kept = Read();
            kept[2] = key;
            Write(kept);
        }

        public void StartHostedNetwork()
        {
            throw new InvalidOperationException("This computer has no hosted network.");
        }

        public void StopHostedNetwork()
        {
            // Nothing runs, so there is nothing to stop.
        }

        private static string[] Read()
        {
            return File.Exists(file) ? File.ReadAllLines(file) : new[] { "", "0", "" };
        }

        private static void Write(string[] kept)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, kept);
        }
    }
}
