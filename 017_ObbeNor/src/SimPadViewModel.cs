/*
 * Discovers SimPad and LinkBox units over mDNS and then drives the wizard step for one of them.
 * The static SimPadDetection fills a ManikinInfo list: it connects to the Bonjour service, waits,
 * keeps one record per simpad or linkbox host, builds a SimPadDevice for each and checks whether
 * it is reachable. The detection service and the network-interface snapshot are static fields, so
 * every instance and detection run shares them. On its first Start an instance offers to
 * reconfigure an unreachable adapter, reads the installer's upgrade version and the device's
 * version, by SimPadUploader for a SimPad or by VSCom parameters for a LinkBox, compares them and
 * enables the buttons. Each button command records a ResultEnum in Result and calls Next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MDNSServices;
using System.Windows;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Input;

namespace ObbeNor
{
    class SimPadViewModel : WizardStepWithMessage
    {
        private readonly string title;
        override public string Title { get { return title; } }
        
        private readonly SimPadDevice device;
        public SimPadDevice SimPadDevice { get { return device; } }

        private readonly string deviceTypeName;
        /// <summary>
        /// Set only on the LinkBox path from the CurrentManikinType parameter; for a SimPad it
        /// stays 0, which matches none of the codes tested for the force-update button.
        /// </summary>
        private int currentManikinType;

        private bool isButtonColumnShown;
        private bool isUpgradeEnabled;
        private bool isForceSimulatorUpdateEnabled;
        private bool isAboutEnabled;
        /// <summary>
        /// Starts as new Version() (0.0) rather than null, so bindings and comparisons made before
        /// Start have a value to use.
        /// </summary>
        private Version installerVersion = new Version();
        private Version deviceVersion = new Version();
        private String upgradeFile;
        
        /// <summary>
        /// Static and shared: assigned by ConnectToBonjour and disconnected at the end of
        /// SimPadDetection, but the field keeps the disconnected instance afterwards.
        /// </summary>
        private static IMDNSService detectionService;
        /// <summary>
        /// Snapshot taken at the start of each detection run and passed to every device's
        /// reachability check in that run.
        /// </summary>
        private static NetworkInterface[] networkInterfaces;
        private VSCom vscom;
        /// <summary>
        /// Cleared on the first Start, so re-entering this step never repeats the dialogs, the
        /// connection or the version checks.
        /// </summary>
        private bool first = true;

        public SimPadViewModel(SimPadDevice device)
        {
            deviceTypeName = Tools.GetDescription(device.Type);
            title = Localization.Translate("{0} settings", device.Name); ;

            this.device = device;
        }

        public bool IsButtonColumnShown 
        { 
            get { return isButtonColumnShown; }
            set
            {
                // Returning early on an equal value keeps PropertyChanged from being raised when
                // nothing changed; the other setters below follow the same pattern.
                if (isButtonColumnShown == value) return;
                isButtonColumnShown = value;
                NotifyPropertyChanged(() => IsButtonColumnShown);
            }
        }
        public bool IsUpgradeEnabled
        {
            get { return isUpgradeEnabled; }
            set
            {
                if (isUpgradeEnabled == value) return;
                isUpgradeEnabled = value;
                NotifyPropertyChanged(() => IsUpgradeEnabled);
            }
        }

        public bool IsForceSimulatorUpdateEnabled
        {
            get { return isForceSimulatorUpdateEnabled; }
            set
            {
                if (isForceSimulatorUpdateEnabled == value) return;
                isForceSimulatorUpdateEnabled = value;
                NotifyPropertyChanged(() => IsForceSimulatorUpdateEnabled);
            }
        }

        public bool IsAboutEnabled
        {
            get { return isAboutEnabled; }
            set
            {
                if (isAboutEnabled == value) return;
                isAboutEnabled = value;
                NotifyPropertyChanged(() => IsAboutEnabled);
            }
        }

        public bool IsLinkBox
        {
            // Derived from the readonly device, whose Type cannot change here, so no change
            // notification is needed.
            get { return device.Type == ManikinFamilyType.LinkBox; }
        }

        public Version InstallerVersion
        {
            get { return installerVersion; }
            set
            {
                // System.Version overloads == to compare by value, so assigning a new but equal
                // Version does not raise a notification.
                if (installerVersion == value) return;
                installerVersion = value;
                NotifyPropertyChanged(() => InstallerVersion);
            }
        }

        public Version DeviceVersion
        {
            get { return deviceVersion; }
            set
            {
                if (deviceVersion == value) return;
                deviceVersion = value;
                NotifyPropertyChanged(() => DeviceVersion);
            }
        }

        public String UpgradeFile
        {
            get { return upgradeFile; }
            set
            {
                // String == compares contents, so an equal file name does not notify.
                if (upgradeFile == value) return;
                upgradeFile = value;
                NotifyPropertyChanged(() => UpgradeFile);
            }
        }

        /// <summary>
        /// Returns false only when a start attempt reports a failure or an exception is thrown;
        /// declining to start or install the service, or installing it, still goes on to create the
        /// detection service. A non-null result from startService is shown to the user as the
        /// reason it failed.
        /// </summary>
        private static bool ConnectToBonjour()
        {
            try
            {
                switch (HandleService.getStatus)
                {
                    case HandleService.ServiceStatus_t.SERVICE_STOPPED:
                        MessageBoxResult res = MessageBox.Show(Localization.Translate("Bonjour Service is stopped. Do you want to start it?"), Localization.Translate("Bonjour Service"), MessageBoxButton.OKCancel);
                        if (res == MessageBoxResult.OK)
                        {
                            String result = HandleService.startService();
                            if (result != null)
                            {
                                MessageBox.Show(Localization.Translate("Bonjour Service failed to start: {0}.", result), Localization.Translate("Bonjour Service"), MessageBoxButton.OK);
                                return false;
                            }
                        }
                        break;
                    case HandleService.ServiceStatus_t.SERVICE_UNINSTALL:
                        res = MessageBox.Show(Localization.Translate("Bonjour Service not installed. Do you want to install it?"), Localization.Translate("Bonjour Service"), MessageBoxButton.OKCancel);
                        if (res == MessageBoxResult.OK)
                        {
                            HandleService.installService();
                        }
                        break;
                }

                // Both service types are browsed, so a single host can show up twice; the dedup
                // loop in SimPadDetection merges these.
                List<string> list_device_type = new List<string>();
                list_device_type.Add("_workstation._tcp");   // This is how the SimPad is advertised
                list_device_type.Add("_simlink._tcp");       // This is how the LinkBox is advertised
                detectionService = MDNSServiceFactory.CreateService(list_device_type);
                return true;
            }
            catch (Exception e)
            {
                Log.Info(e, "ConnectToBonjour failed");
            }
            return false;
        }

        /// <summary>
        /// The null check covers a run in which ConnectToBonjour never created the service;
        /// failures are only logged, so detection still returns normally.
        /// </summary>
        private static void DisconnectFromBonjour()
        {
            try
            {
                if (detectionService != null)
                {
                    detectionService.Disconnect();
                }
            }
            catch (Exception e)
            {
                Log.Info(e, "Disconnecting from Bonjour failed");
            }
        }

        /// <summary>
        /// Appends to the caller's list and never clears it; if Bonjour cannot be reached it only
        /// sets a message and leaves the list unchanged.
        /// </summary>
        public static void SimPadDetection(ref List<ManikinInfo> manikinInfoList, SetMessageDelegate SetMessage)
        {
            networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            if (!ConnectToBonjour())
            {
                SetMessage(MessageEnum.Message, Localization.Translate("Unable to connect to Bonjour Service. Please see the log for details."));
                return;
            }
            // Blocks the calling thread for a fixed four seconds so the detection service has time
            // to fill ServiceList; a device that answers later is not in this run's list.
            Thread.Sleep(4000);

            // First get all the devices from ServiceList
            Dictionary<String, MDNSServiceItem> MDNSServices = detectionService.ServiceList;

            // Secondly create List of simpads or linkboxes (by removing one of the two bonjour entries for each SimPad or LinkBox
            Dictionary<String, MDNSServiceItem> simulators = new Dictionary<string, MDNSServiceItem>();

            foreach (KeyValuePair<String, MDNSServiceItem> kvp in MDNSServices)
            {
                List<string> txtArray = kvp.Value.TxtArray;
                Log.Info("Discovered: {0} {1} - {2}", kvp.Key, kvp.Value.FullName, String.Join(",", txtArray.ToArray()));

                // Lowercasing makes both the prefix tests and the dictionary key case-insensitive,
                // so "SimPad-3" and "simpad-3" from the two service types merge into one entry.
                String name = kvp.Value.HostName.ToLower();

                bool isSimPad = name.StartsWith("simpad");
                bool isLinkBox = name.StartsWith("linkbox");
                if (!isSimPad && !isLinkBox)
                {
                    Log.Info("Skipping {0} because it does not contain simpad or linkbox in its name", name);
                    continue;
                }

                // A record without an address is dropped before the dedup step, so if only the
                // _workstation._tcp record of a host has addresses, that record is kept.
                if (kvp.Value.Addresses.Count == 0)
                {
                    Log.Info("Skipping {0} because it there is no IP address yet", name);
                    continue;
                }

                // The first usable record per host is stored, and a later one replaces it only if
                // it is the _simlink._tcp one: workstation then simlink ends with simlink, and
                // simlink then workstation also keeps simlink.
                if (simulators.ContainsKey(name))
                {
                    // the _simlink._tcp has priority over the _workstation._tcp
                    if (kvp.Value.FullName.Contains("_simlink._tcp"))
                    {
                        simulators[name] = kvp.Value;
                    }
                }
                else
                {
                    simulators.Add(name, kvp.Value);
                }
            }

            foreach (KeyValuePair<String, MDNSServiceItem> kvp in simulators)
            {
                // Only names starting with simpad or linkbox survive the filter above, so any name
                // not starting with simpad is a LinkBox.
                bool isSimPad = kvp.Value.HostName.ToLower().StartsWith("simpad");
                SimPadDevice d = new SimPadDevice(kvp.Value, isSimPad ? ManikinFamilyType.SimPad : ManikinFamilyType.LinkBox);

                d.UpdateIsReachable(networkInterfaces);
                String usedBy = deviceUsedBy(kvp.Value);
                // For a TXT entry "cid=PC7" the label suffix becomes " (used by PC7)"; an entry
                // "cid=" with nothing after it leaves usedBy empty, so the device counts as
                // unused.
                if (usedBy.Length > 0) usedBy = " (" + Localization.Translate("used by ") + usedBy + ")";
                String noReach = d.IsReachable ? "" : " (" + Localization.Translate("not reachable") + ")";

                // Display name is the device name plus the optional used-by and not-reachable
                // suffixes, e.g. "simpad-3 (used by PC7) (not reachable)"; the last argument is
                // true only when no user was found.
                manikinInfoList.Add(new ManikinInfo(d.Name + usedBy + noReach, d.Type, d, d.Description, usedBy.Length == 0));
            }

            DisconnectFromBonjour();
        }

        /// <summary>
        /// Returns the text after the first TXT entry that starts with "cid=" (case-sensitive), or
        /// an empty string when there is none.
        /// </summary>
        private static String deviceUsedBy(MDNSServiceItem service)
        {
            foreach (String s in service.TxtArray)
            {
                if (s.StartsWith("cid="))
                {
                    return s.Substring("cid=".Length);
                }
            }
            return "";
        }

        /// <summary>
        /// Cuts at the first hyphen before parsing: "6.2.1-rc2" becomes "6.2.1" and then Version
        /// 6.2.1. Input with fewer than two numeric parts, such as "6", makes the Version
        /// constructor throw, and a null string throws as well.
        /// </summary>
        public static Version GetVersion(string version)
        {
            if (version.Contains('-'))
            {
                version = version.Substring(0, version.IndexOf('-'));
            }

            return new Version(version);
        }

        public VSCom VSCom
        {
            get
            {
                return vscom;
            }
        }

        /// <summary>
        /// Runs the whole check sequence once per instance; any early return leaves the buttons
        /// hidden, because IsButtonColumnShown is set only at the end.
        /// </summary>
        override public void Start(CancellationToken token)
        {
            if (!first) return;
            first = false;

            // if the simulator is not reachable through the network interface, change the network interface settings to make it OK
            if (!device.IsReachable)
            {
                // Whether the adapter's current address is a SimLink address decides between
                // offering DHCP and offering the static SuggestedAdapterAddress; the same flag is
                // passed to SetNetworkConfiguration.
                bool isSimLink = NetworkTools.IsSimLink(device.AdapterAddress);
                String msg;
                if (isSimLink)
                {
                    msg = String.Format(Localization.Translate("{0} is not currently reachable, do you want to make it reachable?\n\nThe {5} '{0}' has address {1} and is therefore not reachable through network interface '{2}' with address {3}.\nClick OK to set the network configuration of this network interface to DHCP."), device.Name, device.DeviceAddress, device.AdapterInterface.Name, device.AdapterAddress, device.SuggestedAdapterAddress, deviceTypeName);
                }
                else
                {
                    msg = String.Format(Localization.Translate("{0} is not currently reachable, do you want to make it reachable?\n\nThe {5} '{0}' has address {1} and is therefore not reachable through network interface '{2}' with address {3}.\nClick OK to set the static IP address of this network interface to {4}."), device.Name, device.DeviceAddress, device.AdapterInterface.Name, device.AdapterAddress, device.SuggestedAdapterAddress, deviceTypeName);
                }
                Log.Info(msg);
                // If the user cancels, Start does not return here but goes on to read versions
                // from a device that was reported as unreachable.
                if (MessageBox.Show(msg, "ObbeNor", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // Both outcomes return, and because first is already false this instance never
                    // runs the checks again, so the user has to restart the application as the
                    // messages ask.
                    if (!NetworkTools.SetNetworkConfiguration(device.AdapterInterface, isSimLink, device.SuggestedAdapterAddress, device.AdapterMask))
                    {
                        Globals.UI.ShowAdditionalInformation = true;
                        SetMessage(MessageEnum.Message, Localization.Translate("Error: Unable to set network configuration. See log for more details."));
                        return;
                    }
                    else
                    {
                        if (isSimLink)
                        {
                            SetMessage(MessageEnum.Message, Localization.Translate("The changes has been applied.\n\nPlease reboot your computer (or disconnect/connect your network and close this application).\n\nAfterwards start this application again and continue the configuration."));
                        }
                        else
                        {
                            SetMessage(MessageEnum.Message, Localization.Translate("The changes has been applied.\n\nPlease wait up to half a minute for the changes to take effect.\n\nAfter half a minute close this application using 'X', start the application again, and continue the configuration."));
                        }
                        return;
                    }
                }
            }
            SetMessage(MessageEnum.Message, Localization.Translate("Retrieving information from {0}", deviceTypeName));
            SetMessage(MessageEnum.DetailOnly, Localization.Translate("Device information: {0}", device.Description));
            
            Version v;
            String fileName;
            // Supplies the installer's upgrade version and file for this device's platform; on
            // false nothing else is attempted.
            if (!SimPadUSBViewModel.InstallerSimPadVersion(device.Platform, out v, out fileName))
            {
                SetMessage(MessageEnum.Message, "Error: No simpad upgrade was included in the program installer");
                return;
            }

            InstallerVersion = v;
            UpgradeFile = fileName;
            
            Log.Info("Version number of upgrade file embedded in the program installer: {0}", InstallerVersion);
            SetMessage(MessageEnum.DetailOnly, Localization.Translate("{0} version distributed with this program: {1}", deviceTypeName, InstallerVersion));
            
            String ipAddress = device.DeviceAddress.ToString();
            
            if (device.Type == ManikinFamilyType.SimPad)
            {
                // A SimPad's version comes straight from SimPadUploader by IP address; the VSCom
                // path below is not used for it.
                DeviceVersion = SimPadUploader.GetVersion(device.Platform, ipAddress);
            }
            else if (device.Type == ManikinFamilyType.LinkBox)
            {
                // Uses the application-wide VSCom instance rather than creating one, and keeps it
                // in vscom so that Continue and Stop can disconnect it.
                vscom = App.vscom;
                // The StatusChanged handler signals a connect. The parameter waits below have a
                // handle of their own, so a late status report cannot end them early.
                AutoResetEvent waitHandle = new AutoResetEvent(false);
                // Subscribing before StartConnect means a status change raised during the connect
                // call still leaves the auto-reset handle signalled for the wait below. Any status
                // change sets it, including a disconnect, which is why Status is checked again
                // afterwards.
                vscom.ParameterManager.StatusChanged += delegate(object sender, VSConnectionStatus status) { waitHandle.Set(); };
                vscom.StartConnect(ipAddress);

                bool isTimeout = false;
                if (vscom.ParameterManager.Status != VSConnectionStatus.Connected)
                {
                    // Waits at most 10 seconds; isTimeout is only logged, and whether to go on
                    // depends on Status alone.
                    isTimeout = !waitHandle.WaitOne(10000);
                }
                Log.Info("Connection timed out: {0}", isTimeout);
                Log.Info("Connection status: {0}", vscom.ParameterManager.Status);
                if (vscom.ParameterManager.Status != VSConnectionStatus.Connected)
                {
                    SetMessage(MessageEnum.Message, Localization.Translate("Unable to connect to {0}. Please make sure there is no SimPad connected to the LinkBox, as there can be only one connected at a time.", deviceTypeName));
                    return;
                }

                // Holds the parameters still awaited; the handler removes each one as it is
                // reported and signals parameterHandle when the list becomes empty.
                List<VSParameterEnum> parameters = new List<VSParameterEnum>() { VSParameterEnum.BUSystemVersion };
                AutoResetEvent parameterHandle = new AutoResetEvent(false);
                vscom.ParameterManager.ParameterChanged += delegate(object sender, VSParameterEnum par, object val)
                {
                    // Remove does nothing for a parameter that is not in the list, so reports of
                    // other or repeated parameters do not break the count.
                    parameters.Remove(par);
                    if (parameters.Count == 0)
                    {
                        parameterHandle.Set();
                    }
                };
                vscom.ParameterManager.Register(new VSParameterEnum[] { VSParameterEnum.BUSystemVersion });

                // The wait's return value is ignored; success is judged by whether every awaited
                // parameter has been removed.
                parameterHandle.WaitOne(5000);
                
                if (parameters.Count != 0)
                {
                    // failed
                    SetMessage(MessageEnum.Message, Localization.Translate("Unable to get all parameters from {0}", deviceTypeName));
                    return;    
                }
                
                // The as cast gives null if the cached value is not a string, and GetVersion then
                // throws.
                String deviceVersion = vscom.ParameterManager[VSParameterEnum.BUSystemVersion] as String;
                DeviceVersion = GetVersion(deviceVersion);

                // Major version 6 or higher selects the newer About parameter set and records this
                // on the device as IsNewVersion.
                if (DeviceVersion.Major >= 6)
                {
                    device.IsNewVersion = true;

                    // The list is refilled after it emptied, so the second WaitOne waits only for
                    // the About parameters; the earlier signal was already used up by the first
                    // WaitOne.
                    parameters.AddRange(SimPadAboutViewModel.AboutVSParametersNew.ToList());
                    vscom.ParameterManager.Register(SimPadAboutViewModel.AboutVSParametersNew);
                }
                else
                {
                    device.IsNewVersion = false;

                    parameters.AddRange(SimPadAboutViewModel.AboutVSParameters.ToList());
                    vscom.ParameterManager.Register(SimPadAboutViewModel.AboutVSParameters);
                }

                parameterHandle.WaitOne(5000);
                if (parameters.Count != 0)
                {
                    // failed
                    SetMessage(MessageEnum.Message, Localization.Translate("Unable to get all parameters from {0}", deviceTypeName));
                    return;    
                }
                
                // Convert.ToInt32 returns 0 for a null value, so an unreported CurrentManikinType
                // gives 0.
                currentManikinType = Convert.ToInt32(vscom.ParameterManager[VSParameterEnum.CurrentManikinType]);
                
                // Clears every StatusChanged and ParameterChanged subscriber on the shared
                // manager, including the two anonymous handlers above, once the last wait is over.
                vscom.ParameterManager.DisconnectEvents();
            }

            SetMessage(MessageEnum.DetailOnly, Localization.Translate("Version of the connected device: {0}", DeviceVersion));            
            // Version.CompareTo compares component by component, and an unset component counts as
            // -1, so device 6.2 against installer 6.2.0 gives a negative result and offers an
            // upgrade.
            int versionDiff = DeviceVersion.CompareTo(InstallerVersion);
            Log.Info("Version diff between device version {0} and installer version {1} is: {2}", DeviceVersion, InstallerVersion, versionDiff);
            if (versionDiff < 0)
            {
                // Manikin version is lower than upgrade version --> do upgrade
                SetMessage(MessageEnum.Message, Localization.Translate("There is an upgrade available."));
                IsUpgradeEnabled = true;
            }
            else if (versionDiff == 0)
            {
                // Manikin version is equal to upgrade version --> no need for upgrade
                SetMessage(MessageEnum.Message, Localization.Translate("This {0} has been upgraded to the latest version.", deviceTypeName));
            }
            else if (versionDiff > 0)
            {
                // Manikin version is higher than upgrade version --> no need for upgrade
                SetMessage(MessageEnum.Message, Localization.Translate("This {0} has been upgraded to a newer version than the one included with this program.", deviceTypeName));
            }

            // Offered only when no regular upgrade is pending and the manikin type code is one of
            // the four listed values; a SimPad, whose code is 0, never qualifies.
            IsForceSimulatorUpdateEnabled = (!IsUpgradeEnabled
                                             && (currentManikinType == 255
                                                 || currentManikinType == 1
                                                 || currentManikinType == 23
                                                 || currentManikinType == 20));

            IsAboutEnabled = device.Type == ManikinFamilyType.LinkBox;
            
            // questions have been answered: Show the buttons
            IsButtonColumnShown = true;
        }

        public ResultEnum Result { get; set; }
                
        /// <summary>
        /// Only the Upgrade result disconnects VSCom before moving on; with the other results the
        /// connection is left as it is.
        /// </summary>
        private void Continue(ResultEnum result)
        {
            if (result == ResultEnum.Upgrade)
            {
                if (vscom != null)
                {
                    vscom.Disconnect();
                }
            }
            
            // Result is set before Next so that it already holds the chosen value when the step
            // advances.
            Result = result;
            Next();
        }

        /// <summary>
        /// Each getter builds a new DelegateCommand on every read, and all six commands differ only
        /// in the ResultEnum value they pass to Continue.
        /// </summary>
        public ICommand UpgradeCommand { get { return new DelegateCommand(o => Continue(ResultEnum.Upgrade)); } }
        public ICommand GetLogFileCommand { get { return new DelegateCommand(o => Continue(ResultEnum.GetLogFile)); } }
        public ICommand WiFiCommand { get { return new DelegateCommand(o => Continue(ResultEnum.WiFi)); } }
        public ICommand ForceUpgradeSimulatorCommand { get { return new DelegateCommand(o => Continue(ResultEnum.ForceUpgradeSimulator)); } }
        public ICommand AboutLinkBoxCommand { get { return new DelegateCommand(o => Continue(ResultEnum.AboutLinkBox)); } }
        public ICommand DateAndTimeCommand { get { return new DelegateCommand(o => Continue(ResultEnum.DateAndTime)); } }

        /// <summary>
        /// VSCom is disconnected only when the step stops with StopMethod.Close; other stop methods
        /// leave the connection open.
        /// </summary>
        override public void Stop(StopMethod method)
        {
            if (method == StopMethod.Close && vscom != null)
            {
                vscom.Disconnect();
            }
            base.Stop(method);
        }

        public enum ResultEnum
        {
            Upgrade,
            DateAndTime,
            GetLogFile,
            WiFi,
            AboutLinkBox,
            ForceUpgradeSimulator
        }
    }
}
