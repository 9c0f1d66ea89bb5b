/*
 * Implements the command-line runner and the helpers the GUI uses to launch it. Run handles each
 * argument in order, each inside its own try, so a failing argument is logged and the next one
 * still runs. Some arguments change the hosted network or the saved Settings. Others start
 * monitoring loops that pump Windows Forms messages and poll the Wi-Fi state every one to five
 * seconds. Notify keeps a single tray icon in static fields shared by all calls, and the GUI
 * section starts a separate runner executable with these same arguments, elevated where needed.
 */
using Zalrevel.Startup;
using Zalrevel.Wlan;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using VirtualRouter.Wlan;
using VirtualRouter.Wlan.WinAPI;
using WifiNetworkSelector;
using WifiNetworkSelector.Properties;
using WlanHost;
using Application = System.Windows.Forms.Application;
using MessageBox = System.Windows.MessageBox;

namespace WifiNetworkSelector
{
    public static class NetworkRunner
    {
        /// <summary>
        /// Created on the first Notify call and reused by every later call; null means no
        /// notification has been shown yet.
        /// </summary>
        private static NotifyIcon baloon;
        /// <summary>
        /// Collects every message shown by this process, so each balloon shows the whole history
        /// rather than only the newest message.
        /// </summary>
        private static string baloonMessage = "";
        /// <summary>
        /// Time of the last notification. MinValue means there has been none, which lets Run skip
        /// its final wait.
        /// </summary>
        private static DateTime baloonStart = DateTime.MinValue;
        /// <summary>
        /// Value in milliseconds. It sets how long a balloon is shown, how long Run waits after the
        /// last notification, and, divided by ten, that wait's 500 ms polling step.
        /// </summary>
        private static int baloonTimeout = 5000;

        /// <summary>
        /// Progress messages go to both the console and the application log.
        /// </summary>
        private static void Log(string txt)
        {
            Console.WriteLine(txt);
            Zalrevel.Startup.Log.Info(txt);
        }

        /// <summary>
        /// Writes to the console only, for results another program reads from standard output.
        /// </summary>
        private static void Out(string txt)
        {
            Console.WriteLine(txt);
        }

        #region Console

        public static void Run(string[] args)
        {
            // Arguments act in the order given, so settings switches placed before /starthost take
            // effect before the host starts. Unmatched arguments, such as /nohost, are ignored
            // here.
            for (int i = 0; i < args.Length; i++)
            {
                try
                {
                    Settings settings = null;
                    string arg = args[i];

                    if (arg.StartsWith("/sethostssid="))
                    {
                        //As an Administrator
                        RequireElevation();
                        Log("Setting ssid");
                        // The text after the prefix becomes the SSID. RequireElevation ends the
                        // process first if it is not running as administrator.
                        HostedNetworkViewModel.GetWlanManager().SetConnectionSettings(arg.Substring("/sethostssid=".Length), 999);
                        Log("Done");
                    }
                    else if (arg.StartsWith("/sethostkey="))
                    {
                        RequireElevation();
                        Log("Setting pass");
                        HostedNetworkViewModel.GetWlanManager().SetSecondaryKey(arg.Substring("/sethostkey=".Length));
                        Log("Done");
                    }
                    else if (arg.StartsWith("/setnetwork="))
                    {
                        Log("Setting network");
                        settings = Settings.Load();
                        // No elevation is needed here, because only the saved settings are
                        // rewritten.
                        settings.SelectedNetwork = arg.Substring("/setnetwork=".Length);
                        settings.Save();
                        Log("Done");
                    }
                    else
                    {
                        switch (arg)
                        {
                            case "/?":
                                ShowHelp();
                                break;

                            case "/startrunner":
                                {
                                    Log("Starting runner");
                                    settings = Settings.Load();

                                    // Connects at logon only when a network is selected and the
                                    // settings ask for it.
                                    if (settings.SelectedNetwork != null)
                                    {
                                        if (settings.ConnectSelectedNetworkAtLogon)
                                        {
                                            ConnectNetwork(settings.SelectedNetwork);
                                        }
                                    }

                                    // /nohost is looked for anywhere in the argument list, not
                                    // only after this switch.
                                    if (settings.StartHostedNetworkAtLogon && !args.Contains("/nohost"))
                                    {
                                        //As an Administrator
                                        RunHost(settings, false);
                                    }

                                    // Monitoring continues while a network stays selected.
                                    // Settings are reloaded every round, so when
                                    // CheckForUpdatedWifi clears the selection the loop ends.
                                    // RunHost returns only after an exception in its own loop, so
                                    // with a hosted network this loop is reached only in that
                                    // case.
                                    while (settings.SelectedNetwork != null)
                                    {
                                        CheckForUpdatedWifi(true);

                                        //Windows Forms bubblinig happens in the GUI thread, so we have to DoEvents
                                        for (int j = 0; j < 20; j++)
                                        {
                                            // Twenty rounds of 50 ms give about one second between
                                            // checks, while tray clicks and balloons are still
                                            // delivered.
                                            Application.DoEvents();
                                            Thread.Sleep(50);
                                        }

                                        settings = Settings.Load();
                                    }
                                }
                                break;

                            case "/connectnetwork":
                                {
                                    settings = Settings.Load();

                                    // There is nothing to connect to without a saved selection.
                                    if (settings.SelectedNetwork == null)
                                    {
                                        Log("No network chosen");
                                    }
                                    else
                                    {
                                        ConnectNetwork(settings.SelectedNetwork);
                                    }
                                }
                                break;

                            case "/starthost":
                                {
                                    //As an Administrator
                                    settings = Settings.Load();
                                    // Passing true lets RunHost also enable or remove internet
                                    // sharing according to the settings.
                                    RunHost(settings, true);
                                }
                                break;

                            case "/stophost":
                                {
                                    settings = Settings.Load();

                                    // Elevation is checked only for removing sharing; stopping the
                                    // host runs without that check.
                                    if (settings.ShareInternet)
                                    {
                                        Log("Stop sharing of internet");
                                        RequireElevation();
                                        InternetSharing.DisableSharing();
                                    }

                                    // Other runner processes, such as one kept alive by
                                    // /starthost, are killed before the host is stopped.
                                    KillOthers();

                                    Log("Stopping host");
                                    Manager.StopHostedNetwork();
                                    Log("Done");
                                }
                                break;

                            case "/ishostactive":
                                {
                                    //Returns '1' if host is active and '0' if not and sets exit code to the same
                                    Manager.QueryStatus();
                                    // The printed value and the exit code agree: 1 when the host
                                    // is started and 0 when it is not. The next two commands do
                                    // the opposite and exit with 0 when the host is active.
                                    bool isActive = Manager.IsHostedNetworkStarted;

                                    Out(isActive ? "1" : "0");
                                    Environment.Exit(isActive ? 1 : 0);
                                }
                                break;

                            case "/getactivessid":
                                {
                                    //Returns ssid of active host or null if not active
                                    try
                                    {
                                        Manager.QueryStatus();
                                        bool isActive = Manager.IsHostedNetworkStarted;

                                        if (isActive)
                                        {
                                            string ssid = "";
                                            int dummy = 0;

                                            // Only the SSID is printed; the second out value is
                                            // discarded.
                                            Manager.QueryConnectionSettings(out ssid, out dummy);
                                            Out(ssid);
                                        }

                                        // Exit code 0 means active. Exit code 1 means inactive or
                                        // any failure.
                                        Environment.Exit(isActive ? 0 : 1);
                                    }
                                    catch
                                    {
                                        Environment.Exit(1);
                                    }
                                }
                                break;

                            case "/getactivestatus":
                                {
                                    //Returns serialized xml with status or null if not active
                                    try
                                    {
                                        WLAN_HOSTED_NETWORK_STATUS status = Manager.QueryStatus();
                                        bool isActive = Manager.IsHostedNetworkStarted;

                                        if (isActive)
                                        {
                                            // The status returned by QueryStatus is serialized to
                                            // XML in memory and printed as UTF-8 text.
                                            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(WLAN_HOSTED_NETWORK_STATUS));
                                            MemoryStream xmlStream = new MemoryStream();
                                            serializer.Serialize(xmlStream, status);
                                            Out(Encoding.UTF8.GetString(xmlStream.ToArray()));
                                        }

                                        Environment.Exit(isActive ? 0 : 1);
                                    }
                                    catch
                                    {
                                        Environment.Exit(1);
                                    }
                                }
                                break;

                            case "/getconnectedstatus":
                                {
                                    //Returns human readable status of current connected wifi
                                    try
                                    {
                                        IWlanNetworkList networks = WlanFactory.CreateWlanNetworkList();
                                        WlanNetworkStatusFlags status;
                                        bool foundConnection = false;
                                        // Each connected network is printed as tab-separated name
                                        // and value lines. An error on one network is printed and
                                        // the remaining networks are still examined.
                                        foreach (var network in networks.GetAvailableNetworks(out status))
                                        {
                                            try
                                            {
                                                if (network.IsConnected)
                                                {
                                                    foundConnection = true;
                                                    Out("Name\t" + network.Name);
                                                    Out("Type\t" + network.NetworkType);
                                                    Out("Freq[MHz]\t" + network.GetCurrentFrequencyMHz());
                                                    Out("Interface\t" + network.NetworkInterface.Name);
                                                    Out("Speed\t" + network.NetworkInterface.Speed);
                                                    Out("Multicast\t" + network.NetworkInterface.SupportsMulticast.ToString());
                                                }
                                                //else ignore
                                            }
                                            catch (Exception ex)
                                            {
                                                Out(ex.ToString());
                                            }
                                        }
                                        if (!foundConnection)
                                        {
                                            Out("No connected wifi found");
                                        }
                                    }
                                    catch (Exception smth)
                                    {
                                        Out(smth.ToString());
                                    }
                                }
                                // This uses return rather than break, so Run ends here, skipping
                                // any later arguments and the final wait for balloons.
                                return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure in one argument is logged and the loop moves on to the next
                    // argument.
                    Log(ex.ToString());
                }
            }

            //Let all messages be delivered
            if (baloonStart != DateTime.MinValue && baloon != null)
            {
                // Messages keep being pumped until baloonTimeout has passed since the last Notify,
                // so the last balloon stays up and its click can still be handled. For example, a
                // notification 2 s before this point means about 3 s more, checked every 500 ms.
                while ((DateTime.Now - baloonStart).TotalMilliseconds < baloonTimeout)
                {
                    Application.DoEvents();
                    Thread.Sleep(baloonTimeout / 10);
                }

                // Disposing removes the icon from the tray before the process ends.
                baloon.Dispose();
            }
        }

        /// <summary>
        /// Checks the current Windows identity for the built-in Administrators role. If the role is
        /// missing, it shows a message and ends the process with exit code 1, so code after the
        /// call runs only elevated.
        /// </summary>
        private static void RequireElevation()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            var result = principal.IsInRole(WindowsBuiltInRole.Administrator);
            if (!result)
            {
                MessageBox.Show("To alter the given settings, you need to run this application elevated");
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Kills every other process with the same name as this one; a failure to kill one is
        /// ignored. It is used before starting and stopping the host and by the tray's exit item.
        /// </summary>
        private static void KillOthers()
        {
            Log("Looking for running named " + Process.GetCurrentProcess().ProcessName);
            foreach (var process in Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName))
            {
                if (process.Id != Process.GetCurrentProcess().Id)
                {
                    Log(process.ProcessName);
                    try
                    {
                        Log("Found it, so kill it");
                        process.Kill();
                    }
                    catch
                    {
                        //Ignore
                    }
                }
            }
        }

        /// <summary>
        /// Starts the hosted network, optionally adjusts internet sharing, and then keeps the
        /// process alive while polling the Wi-Fi state. It returns only if something inside its
        /// loop throws.
        /// </summary>
        private static void RunHost(Settings settings, bool adjustSharing)
        {
            Log("Starting host");
            //Make sure that no other instances or running
            KillOthers();

            try
            {
                // ssid stays empty if the start fails, and that empty value is what the sharing
                // step then receives.
                string ssid = "";
                bool started = false;
                bool adjustedsharing = false;

                //Make sure the host is started.
                try
                {
                    int dummy = 0;

                    Log("Start the Hosted Network");
                    // A start failure is reported as a notification but does not stop the sharing
                    // step or the keep-alive loop.
                    Manager.StartHostedNetwork();
                    Manager.QueryConnectionSettings(out ssid, out dummy);
                    Log(ssid + " started");
                    started = true;
                }
                catch
                {
                    Notify(Resources.Notify_FailedToStartHost, true);
                }

                try
                {
                    // When adjustSharing is false nothing is changed, yet adjustedsharing still
                    // becomes true, so the success notice then depends only on the start.
                    if (adjustSharing)
                    {
                        Log("Adjust sharing of internet");
                        //As an Administrator
                        if (settings.ShareInternet)
                        {
                            RequireElevation();
                            Log("Share internet");
                            InternetSharing.EnableSharing(ssid);
                        }
                        else
                        {
                            RequireElevation();
                            Log("Remove internet sharing");
                            InternetSharing.DisableSharing();
                            // After sharing is removed, the hosted network is stopped and started
                            // again with a one-second pause between.
                            Manager.StopHostedNetwork();
                            Thread.Sleep(1000);
                            Manager.StartHostedNetwork();
                        }
                    }
                    adjustedsharing = true;
                }
                catch
                {
                    Notify(Resources.Notify_FailedToShareHost, true);
                }

                // The success balloon names the SSID and appears only when both the start and the
                // sharing step succeeded.
                if (started && adjustedsharing)
                {
                    Notify(string.Format(WifiNetworkSelector.Properties.Resources.Notify_HostedNetworkStarted, ssid));
                }

                //Keep running to let LAN learn of the new IP and let the hosted network be able to serve IPs
                Log("Now keeping process alive...");

                string lastSSID = "";
                uint lastFrequency = 0;

                // The 5 GHz check runs until it has warned once. After CheckForFrequencyChange
                // reports a warning, s is cleared for the rest of this run.
                var s = settings.AlertIf5GHzWifiConnected;
                while (true)
                {
                    if (s)
                    {
                        if (CheckForFrequencyChange(ref lastSSID, ref lastFrequency))
                        {
                            s = false;
                        }
                    }

                    CheckForUpdatedWifi(true);

                    // A hundred rounds of 50 ms give about five seconds between checks, with
                    // messages pumped throughout.
                    for (int p = 0; p < 100; p++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }
                }
            }
            catch
            {
                Notify(Resources.Notify_FailedToStartHost, true);
            }
        }

        private static bool IsSimLink(IPAddress address)
        {
            if (address.AddressFamily != AddressFamily.InterNetwork)
            {
                return false;
            }
            byte[] bytes = address.GetAddressBytes();
            return bytes[0] == 172 && bytes[1] == 26;
        }

        /// <summary>
        /// Shows the 5 GHz information box when the connected network is at 3000 MHz or more and
        /// either the previous reading was below that or the SSID differs. It returns true only
        /// when the box was shown, and lastSSID and lastFreq are the caller's memory between calls.
        /// </summary>
        public static bool CheckForFrequencyChange(ref string lastSSID, ref uint lastFreq)
        {
            try
            {
                string ssid = "";
                int dummy = 0;

                // A failure of this query or of the network list is logged, and the method then
                // returns false.
                Manager.QueryConnectionSettings(out ssid, out dummy);

                IWlanNetworkList networks = WlanFactory.CreateWlanNetworkList();
                WlanNetworkStatusFlags status;
                bool foundConnection = false;
                foreach (var network in networks.GetAvailableNetworks(out status))
                {
                    try
                    {
                        if (network.IsConnected)
                        {
                            foundConnection = true;

                            uint freq = network.GetCurrentFrequencyMHz();

                            // 3000 MHz separates the 2.4 GHz band from the 5 GHz band. For
                            // example, 2437 stays below the limit and 5180 passes it.
                            bool foundFreeq = freq >= 3000;
                            bool lastFreeq = lastFreq >= 3000;
                            if (foundFreeq)
                            {
                                // Trace: after a warning for net1 at 5180, a later 5 GHz reading
                                // on net1 shows nothing, while moving to net2 at 5 GHz warns
                                // again. The stored pair changes only when a warning is shown.
                                if (!lastFreeq || !lastSSID.Equals(network.Name))
                                {
                                    lastFreq = freq;
                                    lastSSID = network.Name;

                                    MessageBox.Show(WifiNetworkSelector.Properties.Resources.Detected5GHzWarningText,
                                        WifiNetworkSelector.Properties.Resources.Detected5GHzWarningTitle,
                                        System.Windows.MessageBoxButton.OK,
                                        System.Windows.MessageBoxImage.Information,
                                        System.Windows.MessageBoxResult.OK);
                                    return true;
                                }
                            }
                        }
                        //else ignore
                    }
                    catch (Exception ex)
                    {
                        Log(ex.ToString());
                    }
                }
                // With no connected network the SSID is forgotten, so reconnecting to the same 5
                // GHz network warns again; lastFreq is kept.
                if (!foundConnection)
                {
                    lastSSID = "";
                }
            }
            catch (Exception ex)
            {
                Log(ex.ToString());
            }
            return false;
        }


        /// <summary>
        /// Clears the saved network selection when the machine is connected to some other Wi-Fi
        /// network. For the one network type checked below, it also resets that interface to DHCP
        /// if the interface still holds a 172.26.x.x address.
        /// </summary>
        public static void CheckForUpdatedWifi(bool allowNotification = true)
        {
            try
            {
                Settings settings = Settings.Load();
                if (settings.SelectedNetwork == null)
                {
                    return;
                }

                // While any process with the GUI's name is running, nothing is checked or changed.
                var gui = Process.GetProcessesByName("WifiNetworkSelector");
                if (gui.Length > 0)
                {
                    return;
                }

                var desired = settings.SelectedNetwork;

                IWlanNetworkList networks = WlanFactory.CreateWlanNetworkList();
                WlanNetworkStatusFlags status;
                foreach (var network in networks.GetAvailableNetworks(out status))
                {
                    try
                    {
                        // The name comparison here is case-sensitive, unlike the one in
                        // ConnectNetwork.
                        if (network.IsConnected && !network.Name.Equals(desired))
                        {
                            // Clearing and saving the selection ends the /startrunner loop, which
                            // reloads settings each round and stops when SelectedNetwork is null.
                            settings.SelectedNetwork = null;
                            settings.Save();

                            if (settings.SelectedNetworkType == SelectedNetworkEnum.Linksys)
                            {
                                foreach (var unicastAddress in network.NetworkInterface.GetIPProperties().UnicastAddresses)
                                {
                                    if (unicastAddress.Address.AddressFamily == AddressFamily.InterNetwork)
                                    {
                                        if (IsSimLink(unicastAddress.Address))
                                        {
                                            // Waits five seconds and runs the helper once for each
                                            // matching IPv4 address on the interface.
                                            Thread.Sleep(5000);
                                            // In DHCP mode the address and mask are not passed to
                                            // the helper, so IPAddress.Any serves only to fill the
                                            // parameters.
                                            if (SetNetworkConfiguration(network.NetworkInterface, true, IPAddress.Any, IPAddress.Any))
                                            {
                                                if (allowNotification)
                                                {
                                                    Notify(WifiNetworkSelector.Properties.Resources.Notify_RemovedLinkboxIP);
                                                }
                                            }
                                            else
                                            {
                                                if (allowNotification)
                                                {
                                                    Notify(WifiNetworkSelector.Properties.Resources.Notify_FailedRemovedLinkboxIP, true);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        //else ignore
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                Log(ex.ToString());
            }

        }

        /// <summary>
        /// Connects to the first available network whose name matches ignoring case, then returns.
        /// If no network matches, an error balloon is shown.
        /// </summary>
        private static void ConnectNetwork(string networkSSID)
        {
            Log("Looking for " + networkSSID);
            IWlanNetworkList nl = WlanFactory.CreateWlanNetworkList();
            WlanNetworkStatusFlags status;
            foreach (var network in nl.GetAvailableNetworks(out status))
            {
                if (network.Name.ToLower().Equals(networkSSID.ToLower()))
                {
                    if (network.IsConnected)
                    {
                        Log("Already connected");
                    }
                    else
                    {
                        Log("Connecting to " + networkSSID);
                        // The connect step runs directly on this thread, not through the GUI's
                        // BackgroundThread. Its NextEvent is the only signal watched for
                        // completion.
                        var con = new WlanConnectViewModel(new WlanSelectItem(nl, network), "", true);

                        // Starts unset; the handler notifies once and sets it, which ends the
                        // wait below, and returns at once if it is already set.
                        var doneEvent = new AutoResetEvent(false);
                        con.NextEvent += step =>
                        {
                            if (doneEvent.WaitOne(0, false))
                            {
                                return;
                            }
                            lock (doneEvent)
                            {
                                Settings settings = Settings.Load();
                                // Success is judged from the saved settings: a selection still
                                // present counts as connected, and a cleared one counts as a
                                // failure.
                                if (settings.SelectedNetwork != null)
                                {
                                    Log("Connection OK");
                                    Notify(string.Format(Resources.Notify_ChangedWifiOKFormat, network.Name));
                                }
                                else
                                {
                                    Log("Connection failed");
                                    Notify(string.Format(Resources.Notify_ChangedWifiFailFormat, network.Name), true);
                                }

                                doneEvent.Set();
                            }
                            
                        };

                        con.Start(CancellationToken.None);
                        // Waits at most five seconds. If NextEvent has not fired by then, the
                        // method returns without any notification.
                        doneEvent.WaitOne(5000, false);

                    }
                    return;
                }
            }
            Notify(string.Format(Resources.Notify_WifiNotFound, networkSSID), true);
            Log("Network not found");
        }

        /// <summary>
        /// Shows msg in the tray balloon. An error switches the icon to the error image, and since
        /// only the first call sets the OK image, the error image stays for the rest of the
        /// process.
        /// </summary>
        private static void Notify(string msg, bool error = false)
        {
            if (baloon == null)
            {
                baloon = new NotifyIcon();
                baloon.Visible = true;
                baloon.BalloonTipTitle = Resources.Notify_GenericTitle;
                // The first message starts with a blank line because the collected text is empty
                // at that point.
                baloonMessage = baloonMessage + Environment.NewLine + msg + Environment.NewLine;
                baloon.BalloonTipText = baloonMessage + Environment.NewLine + Resources.Notify_ClickToOpen;
                baloon.Icon = System.Drawing.Icon.FromHandle(Resources.Image_WifiSelect_OK.GetHicon());
                baloon.BalloonTipClicked += baloon_Click;
                baloon.ShowBalloonTip(baloonTimeout);

                // The context menu holds a header, the two actions and, after a separator, one
                // timestamped entry per notification, added at the end of each call.
                baloon.ContextMenu = new ContextMenu();
                baloon.ContextMenu.MenuItems.Add("Network Runner");
                baloon.ContextMenu.MenuItems.Add("-");
                var menu1 = new MenuItem("Open Network Selector");
                menu1.Click += baloon_Click;
                var menu2 = new MenuItem("Exit and close hosted network");
                // The exit item disposes the icon, kills other processes with this process's name
                // and ends this process with code 0.
                menu2.Click += (o, e) =>
                {
                    baloon.Dispose();
                    KillOthers();
                    Environment.Exit(0);
                };
                baloon.ContextMenu.MenuItems.Add(menu1);
                baloon.ContextMenu.MenuItems.Add(menu2);
                baloon.ContextMenu.MenuItems.Add("-");
                baloon.DoubleClick += (o, e) =>
                {
                    // Double-clicking the icon shows the collected messages again for five
                    // seconds.
                    baloon.ShowBalloonTip(5000);
                };
            }
            else
            {
                baloonMessage = baloonMessage + Environment.NewLine + msg + Environment.NewLine;
                baloon.BalloonTipText = baloonMessage + Environment.NewLine + Resources.Notify_ClickToOpen;
                baloon.ShowBalloonTip(baloonTimeout);
            }

            baloon.ContextMenu.MenuItems.Add(DateTime.Now.ToString() + " : " + msg);
            // Updating the start time extends Run's final wait to a full timeout after this
            // notification.
            baloonStart = DateTime.Now;
            if (error)
            {
                baloon.Icon = System.Drawing.Icon.FromHandle(Resources.Image_WifiSelect_Error.GetHicon());
            }
        }

        /// <summary>
        /// Opens the GUI executable from the installed product's folder. If the product is not
        /// installed or the file is missing, nothing happens.
        /// </summary>
        private static void baloon_Click(object sender, EventArgs e)
        {
            var type = UnifiedTools.InstallationManager.InstallationEnum.ZalrevelNetworkRunner;
            var prod = UnifiedTools.InstallationManager.Instance.GetInstallation(type);
            if (prod.Installed)
            {
                var guiPath = Path.Combine(prod.InstallPath, "WifiNetworkSelector", "WifiNetworkSelector.exe");
                if (File.Exists(guiPath))
                {
                    Process.Start(guiPath);
                }
            }
        }

        /// <summary>
        /// All help lines go through Log, so they also land in the application log.
        /// </summary>
        public static void ShowHelp()
        {
            Log("WifiNetworkSelector manages locally hosted networks and wifi selection");
            Log("Must be called with start /wait WifiNetworkSelector or the user must press enter to continue");

            Log("Usage:");
            Log("WifiNetworkSelector [command]");

            Log("/sethostssid=SSID\tSets host ssid. Requires elevation.");
            Log("/sethostkey=KEY\tSets host key. Requires elevation.");

            Log("/starthost\tStarts the configured locally hosted wifi network and continously monitors wifi network");
            Log("/stophost\tStops the configured locally hosted wifi network");
            Log("/startrunner\tStarts the host if config is set to autostart and continously monitors wifi network");
            Log("/startrunner /nohost\tAs above, but no hosted network is started.");
            Log("/ishostactive\tReturns '1' if host is active and '0' if not and sets exit code to the same");
            Log("/getactivessid\tReturns ssid of active host or null if not active");
            Log("/getactivestatus\tReturns an xml with status or null if not active");
            Log("/setnetwork=NAME\tSets selected wifi network name");
            Log("/connectnetwork\tConnect to selected wifi network");
            Log("/getconnectedstatus\tShows status of the currently connected wifi");
            Log("");
        }

        #endregion

        #region Alt config

        /// <summary>
        /// Runs a helper executable from the installed product's folder to set the interface to
        /// DHCP or to a static address and mask, then waits for it to exit. It returns true only on
        /// exit code 0, and false when the product is not installed, the helper is missing or the
        /// start throws a Win32Exception. For an interface named Wi-Fi the DHCP call gets SetDHCP
        /// "Wi-Fi".
        /// </summary>
        private static bool SetNetworkConfiguration(NetworkInterface networkInterface, bool dhcp, IPAddress address, IPAddress mask)
        {
            var type = UnifiedTools.InstallationManager.InstallationEnum.ZalrevelNetworkRunner;
            var prod = UnifiedTools.InstallationManager.Instance.GetInstallation(type);
            if (prod.Installed)
            {
                var altExePath = Path.Combine(prod.InstallPath, "WifiNetworkSelector", "SetAlternateConfiguration.exe");
                if (!File.Exists(altExePath))
                {
                    return false;
                }

                var psi = new ProcessStartInfo();
                psi.FileName = altExePath;
                if (dhcp)
                {
                    psi.Arguments = string.Format("SetDHCP {0}", QuoteArgument(networkInterface.Name));
                }
                else
                {
                    psi.Arguments = string.Format("SetStatic {0} {1} {2}", QuoteArgument(networkInterface.Name), address, mask);
                }

                Log(string.Format("Executing: {0} {1}", altExePath, psi.Arguments));
                try
                {
                    var process = System.Diagnostics.Process.Start(psi);
                    // Blocks until the helper finishes. Exceptions other than Win32Exception
                    // propagate to the caller.
                    process.WaitForExit();

                    var ret = process.ExitCode;
                    Log("Exit code: " + ret);
                    return ret == 0;
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    //This will be done if the user Cancels the UAC prompt
                    Log(string.Format("SetNetworkConfiguration. Did the user cancel the UAC prompt? {0}", ex));
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Quotes one argument by the Windows command-line parsing convention. Backslashes are
        /// literal unless they come before a quote: there they are doubled and one more is added to
        /// escape the quote. Trailing backslashes are doubled because the closing quote follows
        /// them, and null is treated as empty, giving two quotes.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value ?? "")
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Examples: a"b becomes "a\"b", and C:\dir\ becomes "C:\dir\\".
                quoted.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                quoted.Append(c);
                backslashes = 0;
            }
            quoted.Append('\\', backslashes * 2);
            return quoted.Append('"').ToString();
        }

        #endregion

        #region For the GUI

        /// <summary>
        /// Starts the runner executable that sits beside this assembly with the key, then the SSID,
        /// then /starthost, so Run applies both settings before starting the host. A null name or
        /// pass is left out.
        /// </summary>
        public static void StartHost(string name, string pass)
        {
            string launcher = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ZalrevelNetworkRunner.exe");
            if (!File.Exists(launcher))
            {
                MessageBox.Show("Couldn't find " + launcher);
                return;
            }

            var startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = true;
            startInfo.FileName = launcher;
            startInfo.Arguments = "";

            if (pass != null)
            {
                // Quoting the whole switch keeps spaces in the password inside one argument; for
                // example, my key gives "/sethostkey=my key".
                startInfo.Arguments = startInfo.Arguments + QuoteArgument("/sethostkey=" + pass) + " ";
            }

            if (name != null)
            {
                startInfo.Arguments = startInfo.Arguments + QuoteArgument("/sethostssid=" + name) + " ";
            }

            try
            {
                startInfo.Arguments += "/starthost";
                // The runas verb asks for elevation. Any failure to start, including a refused
                // prompt, is swallowed.
                startInfo.Verb = "runas";
                //We are done start and exit
                Process.Start(startInfo);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Starts the runner with /stophost, elevated only when internet sharing is enabled in the
        /// settings. It then calls Launch to start a monitoring runner without a host, unless a
        /// runner process already exists.
        /// </summary>
        public static void StopHost()
        {
            string launcher = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ZalrevelNetworkRunner.exe");
            if (!File.Exists(launcher))
            {
                MessageBox.Show("Couldn't find " + launcher);
            }
            else
            {
                var startInfo = new ProcessStartInfo(launcher);
                startInfo.Arguments = "/stophost";
                if (Settings.Load().ShareInternet)
                {
                    startInfo.Verb = "runas";
                }
                try
                {
                    //We are done start and exit
                    Process.Start(startInfo);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    //The user cancelled the UAC prompt: the host is left running
                }
            }

            Launch();
        }

        /// <summary>
        /// Starts the runner executable with /startrunner, adding /nohost unless allowHost is true;
        /// the default arguments are "/startrunner /nohost". Without forceNewProcess it does
        /// nothing while any process with the runner's name exists.
        /// </summary>
        public static void Launch(bool forceNewProcess = false, bool allowHost = false)
        {
            if (!forceNewProcess)
            {
                //Dont start more than one
                if (Process.GetProcessesByName("ZalrevelNetworkRunner").Length > 0)
                {
                    return;
                }
            }

            string launcher = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ZalrevelNetworkRunner.exe");
            if (!File.Exists(launcher))
            {
                MessageBox.Show("Couldn't find " + launcher);
                return;
            }

            var startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = true;
            startInfo.FileName = launcher;
            startInfo.Arguments = "";

            try
            {
                startInfo.Arguments += "/startrunner ";
                if (!allowHost)
                {
                    startInfo.Arguments += "/nohost";
                }

                //We are done start and exit
                Process.Start(startInfo);
            }
            catch
            {
                return;
            }
        }

        #endregion
    }
}
