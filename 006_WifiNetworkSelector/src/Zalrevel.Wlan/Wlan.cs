using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security;
using System.Text;
using System.Threading;
using NativeWifi;
using WifiNetworkSelector.Properties;
using Zalrevel.Startup;

namespace Zalrevel.Wlan
{
    /// <summary>The kind of the chosen network; a Linksys network hands out SimLink (172.26.x.x) addresses.</summary>
    public enum SelectedNetworkEnum
    {
        Other,
        Linksys
    }

    public enum WlanNetworkStatusFlags
    {
        Ok,
        NoInterface
    }

    public interface IWlanNetworkList
    {
        IEnumerable<WlanNetwork> GetAvailableNetworks(out WlanNetworkStatusFlags status);
    }

    public static class WlanFactory
    {
        public static IWlanNetworkList CreateWlanNetworkList()
        {
            return new WlanNetworkList();
        }

        /// <summary>The networks that every Wi-Fi adapter of this computer sees.</summary>
        private class WlanNetworkList : IWlanNetworkList
        {
            private readonly WlanClient client = new WlanClient();

            public IEnumerable<WlanNetwork> GetAvailableNetworks(out WlanNetworkStatusFlags status)
            {
                WlanClient.WlanInterface[] adapters = client.Interfaces;
                status = adapters.Length == 0 ? WlanNetworkStatusFlags.NoInterface : WlanNetworkStatusFlags.Ok;
                return adapters.SelectMany(adapter => adapter.GetAvailableNetworkList(0).Select(network => new WlanNetwork(adapter, network))).ToList();
            }
        }
    }

    /// <summary>A network as one adapter sees it.</summary>
    public class WlanNetwork
    {
        private const string ProfileXml = "<?xml version=\"1.0\"?><WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\"><name>{0}</name><SSIDConfig><SSID><name>{0}</name></SSID></SSIDConfig><connectionType>ESS</connectionType><MSM><security><authEncryption><authentication>WPA2PSK</authentication><encryption>AES</encryption><useOneX>false</useOneX></authEncryption><sharedKey><keyType>passPhrase</keyType><protected>false</protected><keyMaterial>{1}</keyMaterial></sharedKey></security></MSM></WLANProfile>";

        private readonly WlanClient.WlanInterface adapter;
        private readonly NativeWifi.Wlan.WlanAvailableNetwork network;

        internal WlanNetwork(WlanClient.WlanInterface adapter, NativeWifi.Wlan.WlanAvailableNetwork network)
        {
            this.adapter = adapter;
            this.network = network;
        }

        public string Name
        {
            get { return Encoding.UTF8.GetString(network.dot11Ssid.SSID, 0, (int)network.dot11Ssid.SSIDLength); }
        }

        public bool IsConnected
        {
            get { return (network.flags & NativeWifi.Wlan.WlanAvailableNetworkFlags.Connected) != 0; }
        }

        public NativeWifi.Wlan.Dot11BssType NetworkType
        {
            get { return network.dot11BssType; }
        }

        /// <summary>The adapter that sees the network.</summary>
        public NetworkInterface NetworkInterface
        {
            get { return NetworkInterface.GetAllNetworkInterfaces().First(ni => ni.Id.Equals(adapter.InterfaceGuid.ToString("B"), StringComparison.OrdinalIgnoreCase)); }
        }

        /// <summary>The frequency of the access point the adapter is connected to (else of the first one of the network); 0 if none.</summary>
        public uint GetCurrentFrequencyMHz()
        {
            byte[] current = IsConnected ? adapter.CurrentConnection.wlanAssociationAttributes.dot11Bssid : null;
            return adapter.GetNetworkBssList(network.dot11Ssid, network.dot11BssType, network.securityEnabled)
                .FirstOrDefault(bss => current == null || bss.dot11Bssid.SequenceEqual(current)).chCenterFrequency / 1000;
        }

        /// <summary>
        /// Connects through the network's profile, or, with a key, through a WPA2 profile for it
        /// that is written first; true when connected within 10 s.
        /// </summary>
        internal bool Connect(string key)
        {
            string profile = network.profileName;
            if (!string.IsNullOrEmpty(key))
            {
                profile = Name;
                adapter.SetProfile(NativeWifi.Wlan.WlanProfileFlags.AllUser, string.Format(ProfileXml, SecurityElement.Escape(Name), SecurityElement.Escape(key)), true);
            }
            return adapter.ConnectSynchronously(NativeWifi.Wlan.WlanConnectionMode.Profile, network.dot11BssType, profile, 10000);
        }
    }

    /// <summary>A network chosen from a list.</summary>
    public class WlanSelectItem
    {
        public WlanSelectItem(IWlanNetworkList list, WlanNetwork network)
        {
            Network = network;
        }

        public WlanNetwork Network { get; private set; }
    }

    /// <summary>
    /// The step that connects to the chosen network, then goes on. With rememberSelection the
    /// outcome is kept in the settings: the network stays the selection when connected, and the
    /// selection is cleared when not.
    /// </summary>
    public class WlanConnectViewModel : WizardStep
    {
        private readonly WlanSelectItem item;
        private readonly string key;
        private readonly bool rememberSelection;

        public WlanConnectViewModel(WlanSelectItem item, string key, bool rememberSelection)
        {
            this.item = item;
            this.key = key;
            this.rememberSelection = rememberSelection;
        }

        public override void Start(CancellationToken token)
        {
            bool connected = item.Network.Connect(key);
            if (rememberSelection)
            {
                Settings settings = Settings.Load();
                settings.SelectedNetwork = connected ? item.Network.Name : null;
                settings.Save();
            }
            Next();
        }
    }
}
