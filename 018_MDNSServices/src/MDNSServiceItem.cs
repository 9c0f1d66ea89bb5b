using System;
using System.Collections.Generic;
using System.Net;

namespace MDNSServices
{
    public delegate void AddedService(object sender, MDNSServiceArgs args);
    public delegate void ChangedService(object sender, MDNSServiceArgs args);
    public delegate void RemovedService(object sender, string name);

    /// <summary>
    /// The service instance that was added or changed.
    /// </summary>
    public class MDNSServiceArgs : EventArgs
    {
        public readonly MDNSServiceItem Item;
        public MDNSServiceArgs(MDNSServiceItem item) { Item = item; }
    }

    /// <summary>
    /// One address of a service, with the index of the local IPv4 adapter it can be reached on.
    /// </summary>
    public class MDNSServiceItemLocation
    {
        public IPAddress IPAddress { get; internal set; }
        public int InterfaceIndex { get; internal set; }
    }

    /// <summary>
    /// One discovered service instance, e.g. "Sim1._simventures._tcp.local" on host "sim1.local".
    /// Two items are equal when their full names are.
    /// </summary>
    public class MDNSServiceItem
    {
        public string FullName { get; internal set; }
        public string HostName { get; internal set; }
        public int Port { get; internal set; }
        /// <summary>TXT record lines, "key=value".</summary>
        public List<string> TxtArray { get; internal set; } = new List<string>();
        /// <summary>Resolved addresses, IPv4 ones first.</summary>
        public List<MDNSServiceItemLocation> Addresses { get; } = new List<MDNSServiceItemLocation>();

        /// <summary>The host name up to its first dot: "sim1.local" gives "sim1".</summary>
        public string HostNameWithoutDomain
        {
            get { return HostName == null ? null : HostName.Split('.')[0]; }
        }

        /// <summary>
        /// Adds the address if it is new, IPv4 ones before the first IPv6 one. Returns true when added.
        /// </summary>
        internal bool AddAddress(IPAddress address, int interfaceIndex)
        {
            if (Addresses.Exists(a => a.IPAddress.Equals(address))) return false;
            int at = address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                ? Addresses.FindIndex(a => a.IPAddress.AddressFamily != address.AddressFamily) : -1;
            Addresses.Insert(at < 0 ? Addresses.Count : at, new MDNSServiceItemLocation { IPAddress = address, InterfaceIndex = interfaceIndex });
            return true;
        }

        public override bool Equals(object obj)
        {
            MDNSServiceItem other = obj as MDNSServiceItem;
            return other != null && string.Equals(FullName, other.FullName, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return FullName == null ? 0 : FullName.ToLowerInvariant().GetHashCode();
        }

        public override string ToString()
        {
            return FullName + " " + HostName + ":" + Port;
        }
    }
}
