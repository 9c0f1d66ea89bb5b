/*
 * Tests the mDNS browser from MDNSServiceFactory against real multicast on the machine's network.
 * Each network test advertises a profile with its own MulticastService and ServiceDiscovery,
 * creates a browser for one service type and waits for it to react. In finally, it disconnects the
 * browser and stops the advertiser. The last two tests check MDNSServiceItem on its own: equality
 * by full name, and the order and uniqueness of its addresses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using Makaretu.Dns;
using MDNSServices;
using Xunit;

public class MDNSServiceTests
{
    // Loopback has no multicast: the advertiser and the browser meet on the machine's own
    // non-loopback interface, each with its own MulticastService.
    private static IMDNSService Browse(string type, ServiceProfile profile, out ServiceDiscovery advertiser)
    {
        var mdns = new MulticastService();
        advertiser = new ServiceDiscovery(mdns);
        mdns.Start();
        advertiser.Advertise(profile);
        return MDNSServiceFactory.CreateService(new List<string> { type });
    }

    private static bool WaitFor(Func<bool> done)
    {
        // Polls up to 100 times at 100 ms, about ten seconds, and returns the final check rather
        // than asserting, so callers assert it themselves.
        for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
        return done();
    }

    [Fact]
    public void FindsAnAdvertisedServiceWithHostPortTxtAndAddress()
    {
        var profile = new ServiceProfile("Sim1", "_simventures._tcp", 8090);
        profile.AddProperty("ver", "6.1.0");
        var service = Browse("_simventures._tcp", profile, out ServiceDiscovery advertiser);
        int rounds = 0;
        service.PollingCompleted += (s, e) => rounds++;
        try
        {
            MDNSServiceItem item = null;
            // Waits until the item has an address and at least one polling round has completed;
            // the assignment inside the lambda keeps the last item seen for the asserts below.
            Assert.True(WaitFor(() => (item = service.ServiceList.Values.FirstOrDefault()) != null && item.Addresses.Count > 0 && rounds > 0));
            Assert.Equal("Sim1._simventures._tcp.local", service.ServiceList.Keys.Single());
            // Names are compared in lower case; the host is expected to be built from the instance
            // label and the type label without its underscore, under local.
            Assert.Equal("sim1.simventures.local", item.HostName.ToLower());
            Assert.Equal("sim1", item.HostNameWithoutDomain.ToLower());
            Assert.Equal(8090, item.Port);
            // TXT properties appear as key=value strings.
            Assert.Contains("ver=6.1.0", item.TxtArray);
            MDNSServiceItemLocation first = item.Addresses[0];
            Assert.Equal(AddressFamily.InterNetwork, first.IPAddress.AddressFamily);
            // Single fails unless exactly one interface owns the first address.
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().Single(n => n.GetIPProperties().UnicastAddresses.Any(u => u.Address.Equals(first.IPAddress)));
            Assert.Equal(nic.GetIPProperties().GetIPv4Properties().Index, first.InterfaceIndex);
        }
        finally
        {
            service.Disconnect();
            // The advertiser's MulticastService is stopped after the browser disconnects, even
            // when an assert has failed.
            advertiser.Mdns.Stop();
        }
    }

    [Fact]
    public void AnUnadvertisedServiceIsRemoved()
    {
        var profile = new ServiceProfile("linkbox-t", "_simlink._tcp", 7558);
        var service = Browse("_simlink._tcp", profile, out ServiceDiscovery advertiser);
        const string Name = "linkbox-t._simlink._tcp.local";
        // A concurrent queue is used because the handler may run on a thread other than the
        // test's.
        var removed = new System.Collections.Concurrent.ConcurrentQueue<string>();
        service.RemovedService += (s, name) => removed.Enqueue(name);
        try
        {
            // Other tests on this machine may advertise the same type: only this service counts.
            Assert.True(WaitFor(() => service.ServiceList.ContainsKey(Name)));
            // Unadvertising is expected to make the browser raise RemovedService with the full
            // name and drop the entry from ServiceList.
            advertiser.Unadvertise(profile);
            Assert.True(WaitFor(() => removed.Contains(Name)));
            Assert.False(service.ServiceList.ContainsKey(Name));
        }
        finally
        {
            service.Disconnect();
            advertiser.Mdns.Stop();
        }
    }

    [Fact]
    public void AnInstanceIsListedAndAnnouncedOnlyOnceResolved()
    {
        // "Half" answers its PTR only, never its SRV; "Whole" is advertised in full.
        var type = new DomainName("_simhalf._tcp.local");
        var half = new DomainName("Half._simhalf._tcp.local");
        var askedForHalf = new ManualResetEventSlim();
        var responder = new MulticastService();
        // The responder answers PTR questions for the type with Half alone, and sets askedForHalf
        // when asked for Half's SRV, which it never answers, so Half can never be resolved.
        responder.QueryReceived += (s, e) =>
        {
            foreach (Question q in e.Message.Questions)
            {
                if (q.Name.Equals(type) && q.Type == DnsType.PTR)
                {
                    Message answer = e.Message.CreateResponse();
                    answer.Answers.Add(new PTRRecord { Name = type, DomainName = half });
                    responder.SendAnswer(answer, false);
                }
                else if (q.Name.Equals(half) && q.Type == DnsType.SRV)
                    askedForHalf.Set();
            }
        };
        responder.Start();
        // Whole is advertised in full by a separate ServiceDiscovery, so the browser hears two
        // instances of the same type.
        var service = Browse("_simhalf._tcp", new ServiceProfile("Whole", "_simhalf._tcp", 7000), out ServiceDiscovery advertiser);
        var announced = new System.Collections.Concurrent.ConcurrentQueue<string>();
        service.AddedService += (s, a) => announced.Enqueue(a.Item.FullName);
        try
        {
            // The browser asks for Half's SRV once it has heard Half's PTR.
            Assert.True(askedForHalf.Wait(10000));
            Assert.True(WaitFor(() => service.ServiceList.ContainsKey("Whole._simhalf._tcp.local")));
            // Only Whole is listed and announced; Half stays out even though its PTR arrived.
            Assert.Equal(new[] { "Whole._simhalf._tcp.local" }, service.ServiceList.Keys);
            Assert.DoesNotContain(half.ToString(), announced);
        }
        finally
        {
            service.Disconnect();
            advertiser.Mdns.Stop();
            // The responder is a third MulticastService and must be stopped as well.
            responder.Stop();
        }
    }

    [Fact]
    public void ItemsAreEqualByFullName()
    {
        var a = new MDNSServiceItem { FullName = "PatientMonitor1._http._tcp.local", HostName = "a.local" };
        var b = new MDNSServiceItem { FullName = "patientmonitor1._http._tcp.local", HostName = "b.local" };
        // Contains uses Equals, so a and b match because their full names differ only in case,
        // even though their host names differ.
        Assert.Contains(b, new List<MDNSServiceItem> { a });
        Assert.NotEqual(a, new MDNSServiceItem { FullName = "PatientMonitor2._http._tcp.local", HostName = "a.local" });
    }

    [Fact]
    public void IPv4AddressesComeFirstAndOnce()
    {
        var item = new MDNSServiceItem();
        item.AddAddress(IPAddress.Parse("fe80::1"), 1);
        item.AddAddress(IPAddress.Parse("10.0.0.5"), 1);
        // Adding a duplicate address returns false.
        Assert.False(item.AddAddress(IPAddress.Parse("10.0.0.5"), 1));
        item.AddAddress(IPAddress.Parse("10.0.0.6"), 1);
        // The IPv4 addresses come before the IPv6 one even though it was added first; they keep
        // the order they were added in, and the duplicate appears once.
        Assert.Equal(new[] { "10.0.0.5", "10.0.0.6", "fe80::1" }, item.Addresses.Select(a => a.IPAddress.ToString()));
    }
}
