/*
 * Wizard step that lets the user pick a Wi-Fi network for the device and sends the choice to it
 * through the VSCom parameter manager. The constructor scans the PC's locally hosted network and
 * the networks visible on each wireless interface, then adds two built-in ad hoc entries.
 * Selecting a list item or a network type updates the form fields and their enable flags. Connect
 * writes SSID, password, optional channel and ad hoc flag to the server, emits the connect event
 * and starts a 15-second timer. From then on, BUWiFiStatus and BUWiFiState reports and the timer
 * drive ConnectionState, and only Succeeded enables Next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Collections.ObjectModel;
using System.Threading;
using System.Timers;
using System.Windows.Input;
using NativeWifi;
using System.Linq.Expressions;
using VirtualRouter.Wlan;
using VirtualRouter.Wlan.WinAPI;

namespace ObbeNor
{
    class SimPadWifiViewModel : WizardStepWithMessage
    {
        /// <summary>
        /// Static, so one manager is shared by every instance; Scan uses it only to query the
        /// locally hosted network.
        /// </summary>
        static VirtualRouter.Wlan.WlanManager wlanManager = new WlanManager();

        /// <summary>
        /// ExternalWifi joins an infrastructure network with a password, StandardSimLink is ad hoc
        /// under the fixed name, CustomSimLink is ad hoc with a user-chosen name and channel; see
        /// the Is...Enabled properties.
        /// </summary>
        public enum WifiNetworkType { ExternalWifi=0, StandardSimLink, CustomSimLink }

        readonly string title;
        readonly SimPadDevice device;
        readonly string deviceTypeName;

        readonly VSCom vscom;
        WifiNetworkType _currentNetworkType = WifiNetworkType.ExternalWifi;

        public override string Title
        {
            get
            {
                return title;
            }
        }

        public ObservableCollection<KeyValuePair<string, WifiNetworkType>> NetworkTypes
        {
            get
            {
                return _networkTypes;
            }
        }
       
        ObservableCollection<KeyValuePair<string, WifiNetworkType>> _networkTypes = new ObservableCollection<KeyValuePair<string, WifiNetworkType>>();

        /// <summary>
        /// Setting the type also derives IsAdhoc, raises change notifications for the three enable
        /// flags and re-enables Connect, even when the value is unchanged.
        /// </summary>
        public WifiNetworkType CurrentNetworkType
        {
            get
            {
                return _currentNetworkType;    
            }
        
            set
            {
                _currentNetworkType = value;
                NotifyPropertyChanged(() => CurrentNetworkType);
                IsAdhoc = _currentNetworkType != WifiNetworkType.ExternalWifi;
                NotifyPropertyChanged(() => IsChannelEnabled);
                NotifyPropertyChanged(() => IsPasswordEnabled);
                NotifyPropertyChanged(() => IsNetworkNameEnabled);
                IsConnectEnabled = true;
                if (value == WifiNetworkType.CustomSimLink)
                {
                    // Newer devices store the channel number directly; older ones store a
                    // frequency in MHz that is turned into a channel.
                    if (device.IsNewVersion)
                    {
                        var parVal = vscom.ParameterManager[VSParameterEnum.BUWiFiChannel];
                        if (parVal != null)
                        {
                            CurrentNetworkChannel = Convert.ToInt32(parVal);
                        }
                    }
                    else
                    {
                        var parVal = vscom.ParameterManager[VSParameterEnum.BUWiFiFrequency];
                        if (parVal != null)
                        {
                            var freq = Convert.ToInt32(parVal);
                            // Channels are 5 MHz apart from 2412 MHz on channel 1, e.g. 2437 gives
                            // (2437 - 2412) / 5 + 1 = 6; 2484 gives 15, which the clamp below
                            // turns into 14, and anything below channel 1 becomes 1.
                            int channel = (freq - 2412) / 5 + 1;
                            if (channel < 1)
                                channel = 1;
                            else if(channel > 13)
                                channel = 14;
                            CurrentNetworkChannel = channel;
                        }
                    }
                }
                else if (value == WifiNetworkType.StandardSimLink)
                {
                    // The standard ad hoc network always uses the fixed name, replacing whatever
                    // the user typed.
                    NetworkText = AdHocNetworkName;
                }
            }
        }

        /// <summary>
        /// Filled with channels 1 to 11 by the constructor.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, int>> NetworkChannels
        {
            get
            {
                return _networkChannels;
            }
        }

        ObservableCollection<KeyValuePair<string, int>> _networkChannels = new ObservableCollection<KeyValuePair<string, int>>();

        int _currentNetworkChannel = 1;
        /// <summary>
        /// The channel is only sent to the device when the type is CustomSimLink; changing it still
        /// re-enables Connect.
        /// </summary>
        public int CurrentNetworkChannel
        {
            get
            {
                return _currentNetworkChannel;
            }
            set
            {
                _currentNetworkChannel = value;
                NotifyPropertyChanged(() => CurrentNetworkChannel);
                IsConnectEnabled = true;
            }
        }

        /// <summary>
        /// Maps the default authentication algorithm to a short label for the tooltip; any other
        /// value falls back to the enum name.
        /// </summary>
        static string GetAuthName(Wlan.Dot11AuthAlgorithm auth)
        {
            if (auth == Wlan.Dot11AuthAlgorithm.IEEE80211_Open) return "WEP-Open";
            if (auth == Wlan.Dot11AuthAlgorithm.IEEE80211_SharedKey) return "WEP-Shared";
            if (auth == Wlan.Dot11AuthAlgorithm.WPA) return "WPA";
            if (auth == Wlan.Dot11AuthAlgorithm.WPA_None) return "WPA-None";
            if (auth == Wlan.Dot11AuthAlgorithm.WPA_PSK) return "WPA-PSK";
            if (auth == Wlan.Dot11AuthAlgorithm.RSNA) return "WPA2";
            if (auth == Wlan.Dot11AuthAlgorithm.RSNA_PSK) return "WPA2-PSK";
            return auth.ToString();
        }
        /// <summary>
        /// Joins one label per PHY type with commas, e.g. ERP and HT give "802.11g,802.11n"; an
        /// empty array gives an empty string.
        /// </summary>
        static string GetPhyType(Wlan.Dot11PhyType[] phys)
        {
            var sb = new List<string>();
            foreach (var p in phys)
            {
                if (p == Wlan.Dot11PhyType.ERP)
                {
                    sb.Add("802.11g");
                }
                else if (p == Wlan.Dot11PhyType.OFDM)
                {
                    sb.Add("802.11a");
                }
                else if (p == Wlan.Dot11PhyType.HRDSSS)
                {
                    sb.Add("802.11b");
                }
                else if (p == Wlan.Dot11PhyType.HT)
                {
                    sb.Add("802.11n");
                }
                else
                {
                    sb.Add(p.ToString());
                }
            }
            return String.Join(",", sb.ToArray());
        }

        /// <summary>
        /// Static, so it is shared by all instances: it remembers the hosted-network item this
        /// class added, so that a later Scan can remove it once the hosted network is no longer
        /// active.
        /// </summary>
        static SimPadWifiNetworkItem _lastLocallyHostedNetwork = null;

        /// <summary>
        /// Runs in two phases. Errors in the hosted-network phase are swallowed so the interface
        /// scan still runs; errors in the interface scan are logged, and items added before the
        /// failure stay in the list.
        /// </summary>
        void Scan()
        {
            try
            {
                SimPadWifiNetworkItem item = null;
                try
                {
                    var status = wlanManager.QueryStatus();
                    // Only an active hosted network produces an item; it is listed as non-ad hoc
                    // with a fixed signal strength of 100.
                    if (status.HostedNetworkState == WLAN_HOSTED_NETWORK_STATE.wlan_hosted_network_active)
                    {
                        string ssid;
                        int channel;
                        wlanManager.QueryConnectionSettings(out ssid, out channel);
                        var desc = Properties.Resources.Description_LocallyHostedNetwork;
                        var tooltip = Localization.Translate("Name: {0}", ssid) + Environment.NewLine + desc;
                        item = new SimPadWifiNetworkItem(this, ssid, false, ssid, desc, tooltip, 100);
                    }
                    if(item != null)
                    {
                        // Networks are matched by SSID, so an item whose SSID is already listed is
                        // not added again.
                        if (!networks.Contains(item, new Tools.LambdaComparer<SimPadWifiNetworkItem>((a, b) => a.Ssid == b.Ssid)))
                        {
                            networks.Add(item);
                            _lastLocallyHostedNetwork = item;
                        }
                    }
                    else if(_lastLocallyHostedNetwork != null)
                    {
                        // When no hosted network is active, the remembered item is taken out of
                        // the list again.
                        if (networks.Contains(_lastLocallyHostedNetwork, new Tools.LambdaComparer<SimPadWifiNetworkItem>((a, b) => a.Ssid == b.Ssid)))
                        {
                            networks.Remove(_lastLocallyHostedNetwork);
                        }
                    }
                }
                catch {}

                // Creating the client or enumerating interfaces throws when the WLAN service or
                // adapter is unavailable, which lands in the outer catch.
                var client = new WlanClient();
                foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
                {
                    foreach (Wlan.WlanAvailableNetwork network in wlanIface.GetAvailableNetworkList(0))
                    {
                        // For devices that are not Plus platform, networks whose first BSS entry
                        // has a center frequency above 3,000,000 kHz (3 GHz, i.e. the 5 GHz band)
                        // are skipped. Only the first BSS entry is checked.
                        if (!device.IsPlusPlatform)
                        {
                            var blist = wlanIface.GetNetworkBssList(network.dot11Ssid, network.dot11BssType, network.securityEnabled);
                            if (blist.Length > 0 && blist[0].chCenterFrequency > 3000000)
                            {
                                continue;
                            }
                        }

                        // A hidden network has an empty SSID; its item keeps the empty Ssid but
                        // shows the OtherNetwork name.
                        var ssid = GetStringForSSID(network.dot11Ssid);
                        var ssidName = ssid;
                        if (String.IsNullOrWhiteSpace(ssidName))
                            ssidName = SimPadWifiNetworkItem.OtherNetwork;
                        var signalStrength = Localization.Translate("Signal strength: {0} %", network.wlanSignalQuality);
                        var desc = signalStrength;
                        var tooltip = Localization.Translate("Name: {0}", ssidName) + Environment.NewLine
                            + signalStrength + Environment.NewLine
                            + Localization.Translate("Security type: {0}", GetAuthName(network.dot11DefaultAuthAlgorithm)) + Environment.NewLine
                            + Localization.Translate("Radio type: {0}", GetPhyType(network.Dot11PhyTypes));
                        Localization.Translate("Network type: {0}", network.dot11BssType.ToString());

                        Log.Info("Wifi network {0} : {1} {2}", ssidName, desc, tooltip);

                        // An independent BSS is an ad hoc network; its description is replaced,
                        // while the tooltip keeps the signal, security and radio details.
                        bool isAdhoc = network.dot11BssType == Wlan.Dot11BssType.Independent;

                        if (isAdhoc)
                        {
                            desc = Localization.Translate("Adhoc network");
                        }

                        // The signal quality is the Native Wifi percentage from 0 to 100;
                        // GotSignal is true only when it is above 0.
                        var scanned = new SimPadWifiNetworkItem(this, ssid, isAdhoc, ssidName, desc, tooltip, network.wlanSignalQuality);

                        // The same SSID may appear once per interface or per profile; only the
                        // first occurrence is kept.
                        if (!networks.Contains(scanned, new Tools.LambdaComparer<SimPadWifiNetworkItem>((a, b) => a.Ssid == b.Ssid)))
                        {
                            Log.Info("Added network {0}", scanned.Name);
                            networks.Add(scanned);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Info(exc, "Unable to start the Native Wifi service, probably because there is no wireless network card in the computer");
            }
        }

        ObservableCollection<SimPadWifiNetworkItem> networks = new ObservableCollection<SimPadWifiNetworkItem>();
        public ObservableCollection<SimPadWifiNetworkItem> Networks
        {
            get
            {
                return networks;
            }
        }

        /// <summary>
        /// Copies the clicked item into the form. The OtherNetwork entry clears the name so the
        /// user can type one, and the password is always cleared. The network type is then chosen
        /// from the item: ad hoc named exactly "SimLink" gives StandardSimLink, other ad hoc items
        /// give CustomSimLink, everything else ExternalWifi. The type setter runs last and can
        /// overwrite the name or the channel.
        /// </summary>
        public void SelectNetwork(SimPadWifiNetworkItem item)
        {
            NetworkText = item.Name == SimPadWifiNetworkItem.OtherNetwork ? "" : item.Name;
            PasswordText = "";
            IsAdhoc = item.IsAdhoc;
            NotifyPropertyChanged(() => IsPasswordEnabled);
            IsConnectEnabled = true;
            if (IsAdhoc)
            {
                if (item.Name.Equals(AdHocNetworkName))
                {
                    CurrentNetworkType = WifiNetworkType.StandardSimLink;
                }
                else
                {
                    CurrentNetworkType = WifiNetworkType.CustomSimLink;
                }
            }
            else
            {
                CurrentNetworkType = WifiNetworkType.ExternalWifi;
            }
        }

        static string GetStringForSSID(NativeWifi.Wlan.Dot11Ssid ssid)
        {
            // Only the first SSIDLength bytes of the fixed buffer are decoded; bytes outside ASCII
            // become '?'.
            return Encoding.ASCII.GetString(ssid.SSID, 0, (int)ssid.SSIDLength);
        }

        string networkText;

        /// <summary>
        /// Event handlers are attached before Scan, and the list is reordered and extended only
        /// after Scan has filled it.
        /// </summary>
        public SimPadWifiViewModel(SimPadDevice device, VSCom vscom)
        {
            NetworkTypes.Add(new KeyValuePair<string, WifiNetworkType>(Properties.Resources.WifiNetworkType_ExternalWifi, WifiNetworkType.ExternalWifi));
            NetworkTypes.Add(new KeyValuePair<string, WifiNetworkType>(Properties.Resources.WifiNetworkType_StandardSimLink, WifiNetworkType.StandardSimLink));
            NetworkTypes.Add(new KeyValuePair<string, WifiNetworkType>(Properties.Resources.WifiNetworkType_CustomSimLink, WifiNetworkType.CustomSimLink));


            for (int i = 1; i < 12; ++i)
                NetworkChannels.Add(new KeyValuePair<string, int>(i.ToString(), i));

            connectionTimer.Elapsed += new ElapsedEventHandler(connectionTimer_Elapsed);

            this.vscom = vscom;

            this.deviceTypeName = device.Type.GetDescription();
            this.title = Localization.Translate("Network configuration for {0}", device.Name);
            this.device = device;

            // The device's current SSID is the initial name; the cast yields null when the
            // parameter is missing or not a string.
            networkText = vscom.ParameterManager[VSParameterEnum.BUWiFiSsid] as string;

            originalNetworkText = networkText;
            this.vscom.ParameterManager.ParameterChanged += ParameterManager_ParameterChanged;
            this.vscom.ConnectionDisconnected += vscom_ConnectionDisconnected;

            Scan();

            // Moves only the first ad hoc network found to the front. The break is required,
            // because changing the collection and then continuing the foreach would throw.
            foreach (var network in networks)
            {
                if (network.IsAdhoc) //Always put adhochs first
                {
                    networks.Remove(network);
                    networks.Insert(0, network);
                    break;
                }
            }

            // Indexed by display name; later duplicates overwrite earlier ones, but only the keys
            // are used.
            var scannedNetworks = new Dictionary<string, SimPadWifiNetworkItem>();
            foreach (var network in networks)
            {
                scannedNetworks[network.Name] = network;
            }

            {
                var descSimLink = Localization.Translate("Adhoc network (custom)");
                var simLink = "SimLink (custom)";
                // Each built-in entry is inserted at index 0 when no scanned network already has
                // its name, and it has signal 0. "SimLink" is inserted last, so with neither
                // scanned the list begins "SimLink", "SimLink (custom)", then the scanned
                // networks.
                if (!scannedNetworks.ContainsKey(simLink))
                {
                    networks.Insert(0, new SimPadWifiNetworkItem(this, simLink, true, simLink, descSimLink, descSimLink, 0));
                }

                descSimLink = Localization.Translate("Adhoc network");
                if (!scannedNetworks.ContainsKey(AdHocNetworkName))
                {
                    networks.Insert(0, new SimPadWifiNetworkItem(this, AdHocNetworkName, true, AdHocNetworkName, descSimLink, descSimLink, 0));
                }
            }

            {
                SetMessage(MessageEnum.Message, Localization.Translate("Connect LinkBox to WiFi network:"));
            }

        }

        /// <summary>
        /// Fixed SSID of the standard ad hoc network; Connect also normalises any casing of it to
        /// this spelling.
        /// </summary>
        const string AdHocNetworkName = "SimLink";

        string originalNetworkText = null;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so these notifications come
        /// from that thread. The timer repeats by default, so it is stopped before the attempt is
        /// marked Failed.
        /// </summary>
        void connectionTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            StopConnectionTimer();
            ConnectionState = ConnectionStateEnum.Failed;
            NotifyPropertyChanged(() => ConnectionState);
            NotifyPropertyChanged(() => ConnectionStateText);
        }

        /// <summary>
        /// The state field is reset directly, so the three notifications are raised here by hand.
        /// </summary>
        void vscom_ConnectionDisconnected(object sender, EventArgs e)
        {
            _connectionState = ConnectionStateEnum.Unknown;

            NotifyPropertyChanged(() => NetworkStatus);
            NotifyPropertyChanged(() => ConnectionState);
            NotifyPropertyChanged(() => ConnectionStateText);
        }

        /// <summary>
        /// Older devices report progress through BUWiFiStatus and newer ones through BUWiFiState;
        /// both branches run the same state machine, each with its own enum.
        /// </summary>
        void ParameterManager_ParameterChanged(object sender, VSParameterEnum parEnum, object parValue)
        {
            if (parEnum == VSParameterEnum.BUWiFiStatus)
            {
                // While connecting, every status report restarts the 15-second timeout, so the
                // attempt fails only after 15 seconds without any report.
                if (_connectionState == ConnectionStateEnum.Connecting)
                    StartConnectionTimer();
                // The value is read back from the parameter manager rather than taken from
                // parValue.
                var statusCode = (BUWiFiStatusEnum)Convert.ToInt32(vscom.ParameterManager[VSParameterEnum.BUWiFiStatus]);

                // From Connecting, FAILED moves to Failed and ACTIVATED moves to Succeeded and
                // enables Next. From Failed, a later ACTIVATED moves to
                // FailedAndIsNowUsingFallback. Reports in any other state change nothing.
                switch (_connectionState)
                {
                    case ConnectionStateEnum.Connecting:
                        if (statusCode == BUWiFiStatusEnum.NM_DEVICE_STATE_FAILED)
                        {
                            _connectionState = ConnectionStateEnum.Failed;
                            StopConnectionTimer();
                        }
                        else if (statusCode ==  BUWiFiStatusEnum.NM_DEVICE_STATE_ACTIVATED)
                        {
                            _connectionState = ConnectionStateEnum.Succeeded;
                            IsReadyForNext = true;
                            StopConnectionTimer();
                        }
                        break;
                    case ConnectionStateEnum.Failed:
                        if (statusCode == BUWiFiStatusEnum.NM_DEVICE_STATE_ACTIVATED)
                        {
                            _connectionState = ConnectionStateEnum.FailedAndIsNowUsingFallback;
                            StopConnectionTimer();
                        }
                        break;
                    case ConnectionStateEnum.FailedAndIsNowUsingFallback:
                        break;
                    case ConnectionStateEnum.Unknown:
                    default:
                        break;
                }

                // The switch writes the field directly, so bound views learn of the new state only
                // through these calls.
                NotifyPropertyChanged(() => NetworkStatus);
                NotifyPropertyChanged(() => ConnectionState);
                NotifyPropertyChanged(() => ConnectionStateText);
            }
            else if (parEnum == VSParameterEnum.BUWiFiState)
            {
                // Same timeout restart as for BUWiFiStatus, so reports on either parameter keep a
                // pending attempt alive.
                if (_connectionState == ConnectionStateEnum.Connecting)
                    StartConnectionTimer();
                var statusCode = (NetworkStateEnum)Convert.ToInt32(vscom.ParameterManager[VSParameterEnum.BUWiFiState]);

                switch (_connectionState)
                {
                    case ConnectionStateEnum.Connecting:
                        if (statusCode == NetworkStateEnum.NETWORK_STATE_FAILED)
                        {
                            _connectionState = ConnectionStateEnum.Failed;
                            StopConnectionTimer();
                        }
                        else if (statusCode == NetworkStateEnum.NETWORK_STATE_ACTIVATED)
                        {
                            _connectionState = ConnectionStateEnum.Succeeded;
                            IsReadyForNext = true;
                            StopConnectionTimer();
                        }
                        break;
                    case ConnectionStateEnum.Failed:
                        if (statusCode == NetworkStateEnum.NETWORK_STATE_ACTIVATED)
                        {
                            _connectionState = ConnectionStateEnum.FailedAndIsNowUsingFallback;
                            StopConnectionTimer();
                        }
                        break;
                    case ConnectionStateEnum.FailedAndIsNowUsingFallback:
                        break;
                    case ConnectionStateEnum.Unknown:
                    default:
                        break;
                }

                NotifyPropertyChanged(() => NetworkStatus);
                NotifyPropertyChanged(() => ConnectionState);
                NotifyPropertyChanged(() => ConnectionStateText);
            }
        }


        /// <summary>
        /// 15,000 ms is the limit without any status report before an attempt counts as failed.
        /// </summary>
        System.Timers.Timer connectionTimer = new System.Timers.Timer(15000);

        public string NetworkText
        {
            get
            {
                return networkText;
            }
            set
            {
                // Assigning the same text returns early and, unlike a real change, does not
                // re-enable Connect.
                if (networkText == value)
                    return;

                networkText = value;
                NotifyPropertyChanged(() => NetworkText);
                IsConnectEnabled = true;
            }
        }

        string passwordText = "";
        bool isAdhoc = true;

        public string PasswordText
        {
            get
            {
                return passwordText;
            }
            set
            {
                if (passwordText == value)
                    return;
                passwordText = value;
                NotifyPropertyChanged(() => PasswordText);
                IsConnectEnabled = true;
            }
        }

        /// <summary>
        /// False until the user edits a field, selects a network or changes type or channel;
        /// Connect sets it back to false.
        /// </summary>
        bool isConnectEnabled = false;
        public bool IsConnectEnabled
        {
            get
            {
                return isConnectEnabled;
            }
            set
            {
                isConnectEnabled = value;
                NotifyPropertyChanged(() => IsConnectEnabled);
            }
        }

        public bool IsAdhoc
        {
            get
            {
                return isAdhoc;
            }
            set
            {
                isAdhoc = value;
                NotifyPropertyChanged(() => IsAdhoc);
                NotifyPropertyChanged(() => IsPasswordEnabled);
            }
        }

        /// <summary>
        /// A password is asked for only for non-ad hoc networks.
        /// </summary>
        public bool IsPasswordEnabled
        {
            get
            {
                return !IsAdhoc;
            }
        }

        public bool IsChannelEnabled
        {
            get
            {
                return CurrentNetworkType == WifiNetworkType.CustomSimLink;
            }
        }

        public bool IsNetworkNameEnabled
        {
            get
            {
                return CurrentNetworkType != WifiNetworkType.StandardSimLink;
            }
        }

        /// <summary>
        /// The parameter is chosen by device version. Convert.ToInt32 of a null object gives 0, so
        /// a missing value maps to code 0. Each read writes a log line, which happens whenever a
        /// bound view re-reads it after a notification.
        /// </summary>
        public string NetworkStatus
        {
            get
            {
                if (device.IsNewVersion)
                {
                    var status = Convert.ToInt32(vscom.ParameterManager[VSParameterEnum.BUWiFiState]);
                    var statusCode = (NetworkStateEnum)status;
                    var statusText = NetworkState.GetDescription(statusCode);
                    Log.Info("Network status changed to {0} {1} : {2}", status, statusCode, statusText);
                    return statusText;
                }
                else
                {
                    var status = Convert.ToInt32(vscom.ParameterManager[VSParameterEnum.BUWiFiStatus]);
                    var statusCode = (BUWiFiStatusEnum)status;
                    var statusText = BUWifiStatus.GetDescription(statusCode);
                    Log.Info("Network status changed to {0} {1} : {2}", status, statusCode, statusText);
                    return statusText;
                }
            }
        }

        /// <summary>
        /// Unknown before any attempt and after a disconnect; Connecting until a report or the
        /// timer decides the attempt.
        /// </summary>
        public enum ConnectionStateEnum { Unknown, Connecting, Failed, FailedAndIsNowUsingFallback, Succeeded }
        ConnectionStateEnum _connectionState = ConnectionStateEnum.Unknown;
        public ConnectionStateEnum ConnectionState
        {
            get
            {
                return _connectionState;
            }
            set
            {
                _connectionState = value;
                NotifyPropertyChanged(() => ConnectionState);
                NotifyPropertyChanged(() => ConnectionStateText);
            }
        }

        public string ConnectionStateText
        {
            get
            {
                // Unknown shows no text.
                switch (ConnectionState)
                {
                    case ConnectionStateEnum.Unknown:
                        return "";
                    case ConnectionStateEnum.Connecting:
                        return Properties.Resources.ConnectionState_Connecting;
                    case ConnectionStateEnum.Failed:
                        return Properties.Resources.ConnectionState_Failed;
                    case ConnectionStateEnum.Succeeded:
                        return Properties.Resources.ConnectionState_Succeeded;
                    case ConnectionStateEnum.FailedAndIsNowUsingFallback:
                        return Properties.Resources.ConnectionState_FailedAndIsNowUsingFallback;
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Exposes the device's parameter manager for data binding.
        /// </summary>
        public VSParameterManager Parameters
        {
            get
            {
                return vscom.ParameterManager;
            }
        }

        void Connect()
        {
            // For an ad hoc connection, a name equal (case-sensitive) to a scanned non-ad hoc
            // network shows a warning, and nothing is sent or started.
            if (IsAdhoc)
            {
                foreach (var network in networks)
                {
                    if (network.Name.Equals(networkText) && !network.IsAdhoc)
                    {
                        System.Windows.Forms.MessageBox.Show(Properties.Resources.Warning_AdHoc_SSID_AlreadyExists, Properties.Resources.Warning_AdHoc_Title_SSID_AlreadyExists);
                        return;
                    }
                }
            }
            

            // The timer starts before the state changes, so even an attempt with no report at all
            // ends as Failed after 15 seconds.
            StartConnectionTimer();

            IsReadyForNext = false;
            ConnectionState = ConnectionStateEnum.Connecting;

            NotifyPropertyChanged(() => NetworkStatus);

            // Any casing of "simlink" is rewritten to the fixed name before it is remembered and
            // sent.
            if (NetworkText != null && NetworkText.ToUpper() == AdHocNetworkName.ToUpper())
            {
                NetworkText = AdHocNetworkName; //Make sure we keep the capital letters of "SimLink"
            }
            originalNetworkText = networkText;

            IsConnectEnabled = false;

            // All values are written before the connect event is emitted; the channel is written
            // only for CustomSimLink.
            vscom.ParameterManager.SetOnServer(VSParameterEnum.BUConnectToSsid, networkText);
            vscom.ParameterManager.SetOnServer(VSParameterEnum.BUConnectToPassword, passwordText);
            if (CurrentNetworkType == WifiNetworkType.CustomSimLink)
            {
                vscom.ParameterManager.SetOnServer(VSParameterEnum.BUConnectToChannel, CurrentNetworkChannel);
            }
            vscom.ParameterManager.SetOnServer(VSParameterEnum.BUConnectToAdhoc, isAdhoc);
            vscom.ParameterManager.EmitEventToServer(VSParameterEnum.BUEventConnectToWiFi);
        }

        public ICommand ConnectCommand
        {
            get
            {
                return new DelegateCommand((o) => Connect());
            }
        }

        /// <summary>
        /// The token is not used; Next stays disabled until a connection reaches Succeeded.
        /// </summary>
        public override void Start(CancellationToken token)
        {
            CanGoBack = true;
            IsReadyForNext = false; //Network doesn't exists yet
        }

        public override void Stop(StopMethod stopMethod)
        {
            // The device link is closed on every stop except Back, which leaves it open for the device step.
            if (stopMethod != StopMethod.Back)
            {
                vscom.Disconnect();
            }
            base.Stop(stopMethod);
        }

        void StartConnectionTimer()
        {
            // Stopping first restarts the full 15-second interval instead of leaving the earlier
            // countdown running.
            StopConnectionTimer();
            connectionTimer.Start();
        }

        void StopConnectionTimer()
        {
            connectionTimer.Stop();
        }
    }
}
