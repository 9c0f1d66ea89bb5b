/*
 * Keeps the set of this machine's IPv4 unicast addresses on interfaces that are up, and reports
 * each address that appears or disappears to subscribed callbacks. The constructor hooks the
 * system's address-change event and runs a first scan. Each later change rescans under the same
 * lock on the instance. Subscribing or unsubscribing can replay the current set, so a callback
 * sees every address arrive and leave.
 */
using System;
using System.Collections.Generic;

using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace Dramevan.Net
{
    public class ServerAddresses
    {
        public enum Action
        {
            Added,
            Removed,
        }
        public delegate void tFnCallback(IPAddress address, Action action);
        protected HashSet<IPAddress> _addresses;

        protected event tFnCallback _eCallback;

        public ServerAddresses()
        {
            _addresses = new HashSet<IPAddress>();
            // The lock covers both hooking the event and the first scan, so a change event that
            // fires early waits instead of running _Update at the same time.
            lock (this)
            {
                NetworkChange.NetworkAddressChanged +=
                    new NetworkAddressChangedEventHandler(_AddressChangedCallback);

                _Update();
            }
        }

        protected void _Removed(IPAddress a)
        {
            if (_eCallback != null)
                _eCallback(a, Action.Removed);
        }
        protected void _Added(IPAddress a)
        {
            if (_eCallback != null)
                _eCallback(a, Action.Added);
        }

        protected void _Update()
        {
            HashSet<IPAddress> newAddrs = new HashSet<IPAddress>();
            NetworkInterface[] nets = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface nif in nets)
            {
                if (nif.OperationalStatus == OperationalStatus.Up)
                {
                    IPInterfaceProperties prop = nif.GetIPProperties();
                    UnicastIPAddressInformationCollection coll = prop.UnicastAddresses;

                    if (coll != null)
                    {
                        foreach (UnicastIPAddressInformation addr in coll)
                        {
                            if (addr.Address.AddressFamily == AddressFamily.InterNetwork &&
                                _IsPreferred(addr))
                            {
                                newAddrs.Add(addr.Address);

                                // Remove returns false only for an address missing from the
                                // previous set, so that address is new; found addresses are taken
                                // out, leaving only vanished ones for the loop below. Example: old
                                // {A,B}, scan finds B and C: C is reported Added, A stays behind
                                // and is reported Removed, and the set becomes {B,C}.
                                if (!_addresses.Remove(addr.Address))
                                    _Added(addr.Address);
                            }
                        }
                    }
                }
            }
            foreach (IPAddress addr in _addresses)
                _Removed(addr);

            _addresses = newAddrs;
        }

        /// <summary>
        /// Mono on Linux does not report the duplicate-address state and throws instead; there an
        /// address counts as preferred.
        /// </summary>
        protected static bool _IsPreferred(UnicastIPAddressInformation addr)
        {
            try
            {
                // Tentative, duplicate, deprecated or invalid addresses are left out.
                return addr.DuplicateAddressDetectionState == DuplicateAddressDetectionState.Preferred;
            }
            catch (NotImplementedException)
            {
                return true;
            }
        }

        protected void _AddressChangedCallback(object sender, EventArgs e)
        {
            lock (this)
            {
                _Update();
            }
        }

        public void AddCallback(tFnCallback fnCallback, bool fIterate = true)
        {
            lock (this)
            {
                // The replay runs under the lock before subscribing, so no update can come in
                // between and the new callback starts from the full current set.
                if (fIterate)
                {
                    foreach (IPAddress addr in _addresses)
                        fnCallback(addr, Action.Added);
                }

                _eCallback += fnCallback;
            }
        }
        public void RemoveCallback(tFnCallback fnCallback, bool fIterate = true)
        {
            lock (this)
            {
                // The callback is unsubscribed first, then told every current address is Removed,
                // so it gets no further events after that.
                _eCallback -= fnCallback;
                if (fIterate)
                {
                    foreach (IPAddress addr in _addresses)
                        fnCallback(addr, Action.Removed);
                }
            }
        }
    }
}
