/*
 * The constructor advertises two services over multicast DNS: a LinkBox profile on port 7558 with
 * version and platform properties, and a workstation profile carrying a cid. It also writes a
 * bundled firmware file with its version file and puts a new VSCom into App. FakeLinkBox listens
 * on the same port 7558, so a LinkBox found through discovery connects to it. Each test walks
 * StateMachine from null: Detect returns the started start page, and StartLinkBoxStep selects the
 * LinkBox and starts the device step. Dispose disconnects VSCom, closes the fake and stops
 * multicast.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Makaretu.Dns;
using ObbeNor;
using Xunit;

/// <summary>
/// The wizard against devices this test plays: they are advertised over multicast DNS on this
/// machine, and the LinkBox's bridge listens on this machine at the port VSCom names.
/// </summary>
public class DeviceWizardTests : IDisposable
{
    private readonly ServiceDiscovery advertiser;
    private readonly FakeLinkBox linkBox = new FakeLinkBox();

    public DeviceWizardTests()
    {
        var linkBoxProfile = new ServiceProfile("linkbox-obbenor", "_simlink._tcp", 7558);
        linkBoxProfile.AddProperty("ver", "5.0.0");
        linkBoxProfile.AddProperty("pf", "PT_LINKBOX_PLUS");
        var usedSimPad = new ServiceProfile("simpad-obbenor", "_workstation._tcp", 22);
        usedSimPad.AddProperty("cid", "LAB-PC");
        var mdns = new MulticastService();
        advertiser = new ServiceDiscovery(mdns);
        mdns.Start();
        advertiser.Advertise(linkBoxProfile);
        advertiser.Advertise(usedSimPad);

        Directory.CreateDirectory(Constants.SimPadFolder);
        File.WriteAllText(Path.Combine(Constants.SimPadFolder, "simpad-plus-upgrade.vs2"), "firmware");
        // The step reports 6.2.0, so the "-rc1" suffix is dropped; because 6.2.0 is greater than
        // the 5.0.0 that the fake reports, an upgrade is offered.
        File.WriteAllText(Path.Combine(Constants.SimPadFolder, "simpad-plus-upgrade.vs2.version"), "6.2.0-rc1");
        App.vscom = new VSCom();
    }

    public void Dispose()
    {
        App.vscom.Disconnect();
        linkBox.Dispose();
        advertiser.Mdns.Stop();
    }

    private StartPageViewModel Detect()
    {
        var start = (StartPageViewModel)StateMachine.GetNextStep(null);
        start.Start(CancellationToken.None);
        return start;
    }

    private SimPadViewModel StartLinkBoxStep(StartPageViewModel start)
    {
        // Single throws if detection found no device of that name, or found more than one.
        start.SelectedDevice = start.Devices.Single(d => d.Name == "linkbox-obbenor");
        var step = (SimPadViewModel)StateMachine.GetNextStep(start);
        step.Start(CancellationToken.None);
        return step;
    }

    [Fact]
    public void DetectionListsTheAdvertisedDevicesWithVersionAddressAndUser()
    {
        StartPageViewModel start = Detect();

        ManikinInfo linkBox = start.Devices.Single(d => d.Name == "linkbox-obbenor");
        Assert.Equal(ManikinFamilyType.LinkBox, linkBox.Type);
        Assert.True(linkBox.Available);
        Assert.Equal(new Version(5, 0, 0), linkBox.Device.Version);
        Assert.Equal(SimPadDevice.PlatformType.PT_LINKBOX_PLUS, linkBox.Device.Platform);
        // The advertisement comes from this machine, so any address from its host name or from its
        // interfaces' unicast addresses counts as a match.
        Assert.Contains(Dns.GetHostAddresses(Dns.GetHostName()).Concat(LocalAddresses()), a => a.Equals(linkBox.Device.DeviceAddress));
        Assert.True(linkBox.Device.IsReachable);

        ManikinInfo simPad = start.Devices.Single(d => d.Type == ManikinFamilyType.SimPad && d.Device.Name == "simpad-obbenor");
        // The cid property marks the device as used by that machine: its name gets the suffix, it
        // is not available, and selecting it keeps the page from moving on.
        Assert.Equal("simpad-obbenor (used by LAB-PC)", simPad.Name);
        Assert.False(simPad.Available);
        start.SelectedDevice = simPad;
        Assert.False(start.IsReadyForNext);
    }

    [Fact]
    public void DeviceStepOffersTheUpgradeWhenTheBundledVersionIsNewer()
    {
        SimPadViewModel step = StartLinkBoxStep(Detect());

        Assert.Equal(new Version(5, 0, 0), step.DeviceVersion);
        Assert.Equal(new Version(6, 2, 0), step.InstallerVersion);
        Assert.True(step.IsUpgradeEnabled);
        Assert.False(step.IsForceSimulatorUpdateEnabled);
        Assert.True(step.IsAboutEnabled);
        // The fake answers this watch with 5.0.0, which is the DeviceVersion checked above.
        Assert.Contains("BridgeVS2ParameterWatches BUSystemVersion", linkBox.Received);

        step.Result = SimPadViewModel.ResultEnum.Upgrade;
        Assert.IsType<SimPadUpgradeViewModel>(StateMachine.GetNextStep(step));
        step.Result = SimPadViewModel.ResultEnum.DateAndTime;
        // A result without a following step throws instead of returning null.
        Assert.Throws<NotSupportedException>(() => StateMachine.GetNextStep(step));
    }

    [Fact]
    public void WifiStepSendsTheNetworkAndFollowsTheLinkBoxStatus()
    {
        SimPadViewModel device = StartLinkBoxStep(Detect());
        device.Result = SimPadViewModel.ResultEnum.WiFi;
        var wifi = (SimPadWifiViewModel)StateMachine.GetNextStep(device);

        wifi.Networks.Single(n => n.Name == "SimLink").SelectedCommand.Execute(null);
        wifi.ConnectCommand.Execute(null);
        // Lines are recorded on the fake's own threads, so the test polls for up to 5 s instead of
        // reading Received at once.
        Assert.True(linkBox.WaitFor("BridgeVS2EventToManikin BUEventConnectToWiFi"));
        Assert.Contains("BridgeVS2ParameterToManikin BUConnectToSsid=SimLink", linkBox.Received);
        Assert.Contains("BridgeVS2ParameterToManikin BUConnectToAdhoc=True", linkBox.Received);
        Assert.Equal(SimPadWifiViewModel.ConnectionStateEnum.Connecting, wifi.ConnectionState);

        // The value goes to the latest connection, which is the one the wizard's VSCom opened.
        linkBox.Send("BUWiFiStatus=" + (int)BUWiFiStatusEnum.NM_DEVICE_STATE_ACTIVATED);
        Assert.True(SpinWait.SpinUntil(() => wifi.ConnectionState == SimPadWifiViewModel.ConnectionStateEnum.Succeeded, 5000));
        Assert.True(wifi.IsReadyForNext);

        // Going back from the Wi-Fi step leaves the parameter connection open.
        wifi.Stop(StopMethod.Back);
        Assert.Equal(VSConnectionStatus.Connected, App.vscom.ParameterManager.Status);
    }

    private static IEnumerable<IPAddress> LocalAddresses()
    {
        return System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses.Select(u => u.Address));
    }

    /// <summary>A LinkBox bridge in the stand-in's text protocol: ready at once, and a value for each watched parameter.</summary>
    private sealed class FakeLinkBox : IDisposable
    {
        /// <summary>
        /// Listening on every address at the advertised port; the constructor throws if another
        /// process already holds the port.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Any, 7558);
        private readonly List<StreamWriter> clients = new List<StreamWriter>();
        public readonly List<string> Received = new List<string>();

        public FakeLinkBox()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public bool WaitFor(string line)
        {
            // The lock matches the one in Serve, because connection threads add to Received at the
            // same time; the method returns false after 5000 ms.
            return SpinWait.SpinUntil(() => { lock (Received) return Received.Contains(line); }, 5000);
        }

        public void Send(string line)
        {
            // Last throws if no client has connected yet.
            lock (clients) clients.Last().WriteLine(line);
        }

        private void Accept()
        {
            try
            {
                // The loop only ends when Dispose stops the listener, which makes AcceptTcpClient
                // throw the SocketException that is caught below.
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                var writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
                lock (clients) clients.Add(writer);
                // Every connection is greeted with "ready" before anything is read from it.
                writer.WriteLine("ready");
                var reader = new StreamReader(client.GetStream());
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lock (Received) Received.Add(line);
                    if (!line.StartsWith("BridgeVS2ParameterWatches ")) continue;
                    // 26 is the length of the prefix with its space. For example,
                    // "BridgeVS2ParameterWatches BUSystemVersion,CurrentManikinType" is answered
                    // with "BUSystemVersion=5.0.0" and "CurrentManikinType=20"; any other name
                    // gets "=1".
                    foreach (string name in line.Substring(26).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Writes take the clients lock so they do not interleave with Send or
                        // Dispose on the same writer.
                        lock (clients) writer.WriteLine(name + "=" + (name == "BUSystemVersion" ? "5.0.0" : name == "CurrentManikinType" ? "20" : "1"));
                    }
                }
            }
            catch (IOException)
            {
            }
        }

        public void Dispose()
        {
            listener.Stop();
            // Disposing the writers closes the streams, so each Serve loop ends either when
            // reading returns null or through the caught IOException.
            lock (clients) clients.ForEach(c => c.Dispose());
        }
    }
}
