// Stand-in for ManagedUPnP: an SSDP M-SEARCH on this machine's network (multicast 239.255.255.250:1900, or
// [ff02::c]:1900 for IPv6); each answering device's description document (LOCATION) is read for its model name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ManagedUPnP
{
    [Flags]
    public enum AddressFamilyFlags { IPv4 = 1, IPv6 = 2, IPvBoth = 3 }

    public class Device
    {
        public string ModelName { get; set; }
        public string FriendlyName { get; set; }
        public string UniqueDeviceName { get; set; }
        public string DocumentURL { get; set; }
    }

    public class DeviceAddedEventArgs : EventArgs
    {
        public DeviceAddedEventArgs(Device device) { Device = device; }
        public Device Device { get; }
    }

    public class SearchCompleteEventArgs : EventArgs { }

    public class Discovery : IDisposable
    {
        private readonly string _searchTarget;
        private readonly AddressFamilyFlags _families;
        private readonly List<UdpClient> _clients = new List<UdpClient>();
        private readonly HashSet<string> _seen = new HashSet<string>();
        private Thread _thread;
        private volatile bool _stopped;

        /// <param name="searchURI">The SSDP search target; null searches for all devices.</param>
        public Discovery(string searchURI, AddressFamilyFlags addressFamily, bool autoStart)
        {
            _searchTarget = searchURI ?? "ssdp:all";
            _families = addressFamily;
            if (autoStart) Start();
        }

        /// <summary>How long the search waits for answers.</summary>
        public TimeSpan SearchTime { get; set; } = TimeSpan.FromSeconds(4);

        public event EventHandler<DeviceAddedEventArgs> DeviceAdded;
        public event EventHandler<SearchCompleteEventArgs> SearchComplete;

        public void Start()
        {
            _stopped = false;
            _thread = new Thread(Search) { IsBackground = true, Name = "SSDP search" };
            _thread.Start();
        }

        public void Stop()
        {
            _stopped = true;
            lock (_clients) { _clients.ForEach(c => c.Close()); _clients.Clear(); }
        }

        public void Dispose() => Stop();

        private void Search()
        {
            var targets = new List<IPEndPoint>();
            if (_families.HasFlag(AddressFamilyFlags.IPv4)) targets.Add(new IPEndPoint(IPAddress.Parse("239.255.255.250"), 1900));
            if (_families.HasFlag(AddressFamilyFlags.IPv6) && Socket.OSSupportsIPv6) targets.Add(new IPEndPoint(IPAddress.Parse("ff02::c"), 1900));
            foreach (var target in targets)
            {
                try
                {
                    var client = new UdpClient(target.AddressFamily);
                    lock (_clients) _clients.Add(client);
                    var host = target.AddressFamily == AddressFamily.InterNetworkV6 ? "[ff02::c]" : "239.255.255.250";
                    var request = Encoding.ASCII.GetBytes("M-SEARCH * HTTP/1.1\r\nHOST: " + host + ":1900\r\nMAN: \"ssdp:discover\"\r\nMX: 3\r\nST: " + _searchTarget + "\r\n\r\n");
                    client.Send(request, request.Length, target);
                    client.BeginReceive(Received, client);
                }
                catch (SocketException) { }
            }
            Thread.Sleep(SearchTime);
            if (!_stopped) SearchComplete?.Invoke(this, new SearchCompleteEventArgs());
        }

        private void Received(IAsyncResult result)
        {
            var client = (UdpClient)result.AsyncState;
            string location;
            try
            {
                IPEndPoint from = null;
                var answer = Encoding.ASCII.GetString(client.EndReceive(result, ref from));
                client.BeginReceive(Received, client);
                location = answer.Split(new[] { "\r\n" }, StringSplitOptions.None)
                    .Where(l => l.StartsWith("LOCATION:", StringComparison.OrdinalIgnoreCase)).Select(l => l.Substring(9).Trim()).FirstOrDefault();
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { return; }
            lock (_seen) if (location == null || !_seen.Add(location)) return;
            try
            {
                XNamespace ns = "urn:schemas-upnp-org:device-1-0";
                var device = XDocument.Load(location).Descendants(ns + "device").First();
                if (!_stopped)
                    DeviceAdded?.Invoke(this, new DeviceAddedEventArgs(new Device
                    {
                        ModelName = (string)device.Element(ns + "modelName") ?? "",
                        FriendlyName = (string)device.Element(ns + "friendlyName"),
                        UniqueDeviceName = (string)device.Element(ns + "UDN"),
                        DocumentURL = location,
                    }));
            }
            catch (Exception) { } // a device whose description cannot be read is not listed
        }
    }
}
