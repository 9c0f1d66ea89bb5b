/*
 * Discovers instances of the given DNS-SD service types on the local network over multicast DNS
 * and keeps a case-insensitive, name-keyed list of the ones whose host and port are known. The
 * factory builds an MDNSService, which starts the multicast listener, sends a first query round at
 * once and then one round per timer tick. Each round asks for every type's PTR records, then for
 * whatever the known instances still lack. Answers are merged under a lock on ServiceList into a
 * pending map and the resolved list. Added, changed and removed events are raised only after that
 * lock is released, and are followed by queries for what is still missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Makaretu.Dns;

[assembly: InternalsVisibleTo("MDNSServices.Tests")]

namespace MDNSServices
{
    /// <summary>
    /// Browses the network for instances of some service types, e.g. "_simventures._tcp".
    /// </summary>
    public interface IMDNSService
    {
        /// <summary>The instances resolved so far (host and port known), by full name; filled while browsing.</summary>
        Dictionary<string, MDNSServiceItem> ServiceList { get; }
        /// <summary>
        /// Stops both sources of work, the round timer and the answer handler.
        /// </summary>
        void Disconnect();
        event Action<string> LogEvent;
        event AddedService AddedService;
        event ChangedService ChangedService;
        event RemovedService RemovedService;
        /// <summary>Raised at the end of each query round.</summary>
        event PollingCompleted PollingCompleted;
    }

    /// <summary>
    /// Lets callers create the internal implementation through the interface alone.
    /// </summary>
    public static class MDNSServiceFactory
    {
        /// <summary>Starts browsing for the given service types at once.</summary>
        public static IMDNSService CreateService(List<string> serviceTypes)
        {
            return new MDNSService(serviceTypes);
        }
    }

    /// <summary>
    /// Multicast DNS browser: asks for the PTR records of each type every round, then for the SRV
    /// and TXT records of each instance and the A/AAAA records of its host, as far as the answers
    /// did not already carry them.
    /// </summary>
    internal class MDNSService : IMDNSService
    {
        /// <summary>
        /// The timer period, so a new round starts every 3 seconds.
        /// </summary>
        internal const int RoundMilliseconds = 3000;

        /// <summary>
        /// Each type with ".local" appended; OnAnswer accepts a PTR record only when its name is in
        /// this list.
        /// </summary>
        private readonly List<DomainName> serviceTypes;
        private readonly MulticastService mdns = new MulticastService();
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so rounds can run while
        /// OnAnswer is working on another thread.
        /// </summary>
        private readonly System.Timers.Timer roundTimer = new System.Timers.Timer(RoundMilliseconds);

        /// <summary>
        /// Doubles as the lock object for both this dictionary and the pending one.
        /// </summary>
        public Dictionary<string, MDNSServiceItem> ServiceList { get; } = new Dictionary<string, MDNSServiceItem>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Instances whose PTR came and whose SRV has not: listed, and announced, once it comes.</summary>
        private readonly Dictionary<string, MDNSServiceItem> unresolved = new Dictionary<string, MDNSServiceItem>(StringComparer.OrdinalIgnoreCase);
        public event Action<string> LogEvent;
        public event AddedService AddedService;
        public event ChangedService ChangedService;
        public event RemovedService RemovedService;
        public event PollingCompleted PollingCompleted;

        public MDNSService(List<string> serviceTypes)
        {
            // For example, "_simventures._tcp" becomes "_simventures._tcp.local".
            this.serviceTypes = serviceTypes.Select(t => new DomainName(t + ".local")).ToList();
            // Attached before Start so that answers to the first query already reach OnAnswer.
            mdns.AnswerReceived += OnAnswer;
            mdns.Start();
            roundTimer.Elapsed += (s, e) =>
            {
                // Raised before the next round is sent, so it closes the listening window of the
                // previous round.
                PollingCompleted?.Invoke(this, EventArgs.Empty);
                Query();
            };
            // Sends the first round at once instead of waiting one timer period.
            Query();
            roundTimer.Start();
        }

        public void Disconnect()
        {
            roundTimer.Stop();
            mdns.AnswerReceived -= OnAnswer;
            mdns.Stop();
        }

        private void Query()
        {
            // Any exception is logged and swallowed, so a send failure does not escape the
            // constructor or the timer thread.
            try
            {
                foreach (DomainName type in serviceTypes)
                {
                    mdns.SendQuery(type, type: DnsType.PTR);
                }
                List<MDNSServiceItem> items;
                // Snapshot of resolved and pending instances, taken under the lock because
                // OnAnswer changes both dictionaries; QueryMissing then sends on the copy outside
                // the lock.
                lock (ServiceList) items = ServiceList.Values.Concat(unresolved.Values).ToList();
                QueryMissing(items);
            }
            catch (Exception e)
            {
                Log("mDNS query failed: " + e.Message);
            }
        }

        /// <summary>Asks for what is not known yet of these instances.</summary>
        private void QueryMissing(IEnumerable<MDNSServiceItem> items)
        {
            // An instance without a host gets SRV and TXT queries, and one with a host but no
            // addresses gets A and AAAA. A fully resolved instance gets nothing, and TXT is only
            // asked for together with SRV.
            foreach (MDNSServiceItem item in items)
            {
                if (item.HostName == null)
                {
                    mdns.SendQuery(item.FullName, type: DnsType.SRV);
                    mdns.SendQuery(item.FullName, type: DnsType.TXT);
                }
                else if (item.Addresses.Count == 0)
                {
                    mdns.SendQuery(item.HostName, type: DnsType.A);
                    mdns.SendQuery(item.HostName, type: DnsType.AAAA);
                }
            }
        }

        private void OnAnswer(object sender, MessageEventArgs e)
        {
            // Responders may place SRV, TXT and address records in the additional section, so both
            // sections are merged. The record kinds are processed in the order PTR, SRV, TXT,
            // address, so that a single packet can take an instance from unknown to fully
            // resolved.
            List<ResourceRecord> records = e.Message.Answers.Concat(e.Message.AdditionalRecords).ToList();
            List<MDNSServiceItem> heard = new List<MDNSServiceItem>(), added = new List<MDNSServiceItem>(), changed = new List<MDNSServiceItem>();
            List<string> removed = new List<string>();
            // Results are collected into lists here and the events are raised after the lock is
            // released, so handlers never run while the lock is held.
            lock (ServiceList)
            {
                foreach (PTRRecord ptr in records.OfType<PTRRecord>().Where(r => serviceTypes.Contains(r.Name)))
                {
                    string name = ptr.DomainName.ToString();
                    // A PTR with TTL zero is a goodbye and drops the instance from whichever map
                    // holds it. A removal event is raised only if the instance was already
                    // resolved.
                    if (ptr.TTL == TimeSpan.Zero)
                    {
                        unresolved.Remove(name);
                        if (ServiceList.Remove(name)) removed.Add(name);
                    }
                    else if (!ServiceList.ContainsKey(name) && !unresolved.ContainsKey(name))
                    {
                        // New instances wait in the pending map and are not announced until their
                        // SRV arrives.
                        MDNSServiceItem item = new MDNSServiceItem { FullName = name };
                        unresolved.Add(name, item);
                        heard.Add(item);
                    }
                }
                MDNSServiceItem found;
                foreach (SRVRecord srv in records.OfType<SRVRecord>())
                {
                    string host = srv.Target.ToString(), name = srv.Name.ToString();
                    if (unresolved.TryGetValue(name, out found))
                    {
                        unresolved.Remove(name);
                        ServiceList.Add(name, found);
                        added.Add(found);
                    }
                    if (ServiceList.TryGetValue(name, out found) && (found.HostName != host || found.Port != srv.Port))
                    {
                        found.HostName = host;
                        found.Port = srv.Port;
                        changed.Add(found);
                    }
                }
                foreach (TXTRecord txt in records.OfType<TXTRecord>())
                {
                    string name = txt.Name.ToString();
                    // TXT data is stored for resolved and pending instances alike. A pending one
                    // is not reported as changed, because its added event will come later.
                    if ((ServiceList.TryGetValue(name, out found) || unresolved.TryGetValue(name, out found)) && !found.TxtArray.SequenceEqual(txt.Strings))
                    {
                        found.TxtArray = new List<string>(txt.Strings);
                        if (found.HostName != null) changed.Add(found);
                    }
                }
                foreach (AddressRecord a in records.OfType<AddressRecord>())
                {
                    // The record's IPv4 address is tried first; for an IPv6 record only the
                    // sender's address can match.
                    int index = InterfaceIndex(a.Address, e.RemoteEndPoint.Address);
                    // Only resolved instances are matched, by comparing the record name with each
                    // host name as a DomainName.
                    foreach (MDNSServiceItem item in ServiceList.Values.Where(i => i.HostName != null && a.Name.Equals(new DomainName(i.HostName))))
                    {
                        if (item.AddAddress(a.Address, index)) changed.Add(item);
                    }
                }
            }
            foreach (MDNSServiceItem item in added)
            {
                Log("Added " + item.FullName);
                AddedService?.Invoke(this, new MDNSServiceArgs(item));
            }
            foreach (MDNSServiceItem item in changed.Except(added))
            {
                Log("Changed " + item);
                ChangedService?.Invoke(this, new MDNSServiceArgs(item));
            }
            foreach (string name in removed)
            {
                Log("Removed " + name);
                RemovedService?.Invoke(this, name);
            }
            // Distinct relies on MDNSServiceItem equality by full name, so an instance in several
            // lists is queried only once.
            QueryMissing(heard.Concat(added).Concat(changed).Distinct().ToList());
        }

        /// <summary>
        /// Index of the local IPv4 adapter whose subnet holds the address (or, for an IPv6 address,
        /// the sender's address); the mDNS library does not tell on which adapter an answer came.
        /// </summary>
        internal static int InterfaceIndex(params IPAddress[] addresses)
        {
            // Non-IPv4 arguments are skipped; the first adapter with a unicast IPv4 address in the
            // same subnet wins, and -1 means no adapter matched.
            foreach (IPAddress address in addresses.Where(a => a.AddressFamily == AddressFamily.InterNetwork))
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    IPInterfaceProperties props = nic.GetIPProperties();
                    foreach (UnicastIPAddressInformation u in props.UnicastAddresses)
                    {
                        if (u.Address.AddressFamily == AddressFamily.InterNetwork && u.IPv4Mask != null && SameSubnet(u.Address, address, u.IPv4Mask))
                        {
                            return props.GetIPv4Properties().Index;
                        }
                    }
                }
            }
            return -1;
        }

        private static bool SameSubnet(IPAddress a, IPAddress b, IPAddress mask)
        {
            byte[] x = a.GetAddressBytes(), y = b.GetAddressBytes(), m = mask.GetAddressBytes();
            for (int i = 0; i < 4; i++)
            {
                if ((x[i] & m[i]) != (y[i] & m[i])) return false;
            }
            return true;
        }

        /// <summary>
        /// A no-op when nobody subscribes.
        /// </summary>
        private void Log(string message)
        {
            LogEvent?.Invoke(message);
        }
    }
}
