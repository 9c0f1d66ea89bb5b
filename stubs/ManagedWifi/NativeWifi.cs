// Stand-in for ManagedWifi (namespace NativeWifi), the wrapper of the Windows Native Wifi API
// (wlanapi.dll), which does not exist here. This machine has no Wi-Fi adapters: WlanClient.Interfaces
// is empty, so no WlanInterface is ever made.
using System;

namespace NativeWifi
{
    public class WlanClient
    {
        public WlanInterface[] Interfaces
        {
            // Always empty in this stub; ManagedWifi lists the machine's wireless interfaces
            // through the Native Wifi API.
            get { return new WlanInterface[0]; }
        }

        public class WlanInterface
        {
            private WlanInterface()
            {
            }

            public Guid InterfaceGuid { get; private set; }

            public Wlan.WlanConnectionAttributes CurrentConnection { get; private set; }

            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags flags)
            {
                return new Wlan.WlanAvailableNetwork[0];
            }

            public Wlan.WlanBssEntry[] GetNetworkBssList(Wlan.Dot11Ssid ssid, Wlan.Dot11BssType bssType, bool securityEnabled)
            {
                return new Wlan.WlanBssEntry[0];
            }

            public void SetProfile(Wlan.WlanProfileFlags flags, string profileXml, bool overwrite)
            {
            }

            /// <summary>
            /// Always false here, with no attempt to connect; ManagedWifi connects with the profile
            /// and waits up to the timeout for the outcome.
            /// </summary>
            public bool ConnectSynchronously(Wlan.WlanConnectionMode mode, Wlan.Dot11BssType bssType, string profile, int connectTimeout)
            {
                return false;
            }
        }
    }

    public static class Wlan
    {
        public enum WlanGetAvailableNetworkFlags { IncludeAllAdhocProfiles = 1, IncludeAllManualHiddenProfiles = 2 }
        [Flags]
        public enum WlanAvailableNetworkFlags { Connected = 1, HasProfile = 2 }
        public enum WlanProfileFlags { AllUser = 0 }
        public enum WlanConnectionMode { Profile = 0 }
        public enum Dot11BssType { Infrastructure = 1, Independent = 2, Any = 3 }
        public enum Dot11PhyType { HRDSSS = 5, OFDM = 4, ERP = 6, HT = 7 }
        public enum Dot11AuthAlgorithm { IEEE80211_Open = 1, IEEE80211_SharedKey = 2, WPA = 3, WPA_PSK = 4, WPA_None = 5, RSNA = 6, RSNA_PSK = 7 }

        public struct Dot11Ssid
        {
            public uint SSIDLength;
            public byte[] SSID;
        }

        public struct WlanAvailableNetwork
        {
            public string profileName;
            public Dot11Ssid dot11Ssid;
            public Dot11BssType dot11BssType;
            public Dot11PhyType[] Dot11PhyTypes;
            public uint wlanSignalQuality;
            public bool securityEnabled;
            public Dot11AuthAlgorithm dot11DefaultAuthAlgorithm;
            public WlanAvailableNetworkFlags flags;
        }

        public struct WlanBssEntry
        {
            public byte[] dot11Bssid;
            /// <summary>In kHz.</summary>
            public uint chCenterFrequency;
        }

        public struct WlanAssociationAttributes
        {
            public byte[] dot11Bssid;
        }

        public struct WlanConnectionAttributes
        {
            public WlanAssociationAttributes wlanAssociationAttributes;
        }
    }
}
