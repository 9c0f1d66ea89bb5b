using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace ObbeNor
{
    static class NetworkTools
    {
        /// <summary>The adapter with this IPv4 interface index, or null.</summary>
        public static NetworkInterface FindNetworkInterface(NetworkInterface[] networkInterfaces, int ifIndex)
        {
            return networkInterfaces.FirstOrDefault(n => n.Supports(NetworkInterfaceComponent.IPv4) && n.GetIPProperties().GetIPv4Properties().Index == ifIndex);
        }

        /// <summary>
        /// True when one of the adapter's IPv4 addresses is in the device's subnet; that address and
        /// its mask are given out. Otherwise the adapter's first IPv4 address and its mask are given
        /// out, with a suggested address for the adapter in the device's subnet (the device's next
        /// address, or the one before it when the next is the broadcast address).
        /// </summary>
        public static bool IsReachable(NetworkInterface adapter, IPAddress device, out IPAddress adapterAddress, out IPAddress adapterMask, out IPAddress suggestedAddress)
        {
            adapterAddress = IPAddress.Any;
            adapterMask = IPAddress.Parse("255.255.255.0");
            var addresses = adapter == null ? new UnicastIPAddressInformation[0]
                : adapter.GetIPProperties().UnicastAddresses.Where(u => u.Address.AddressFamily == AddressFamily.InterNetwork).ToArray();
            foreach (var address in addresses)
            {
                if (address.IPv4Mask != null && Network(address.Address, address.IPv4Mask) == Network(device, address.IPv4Mask))
                {
                    adapterAddress = suggestedAddress = address.Address;
                    adapterMask = address.IPv4Mask;
                    return true;
                }
            }
            if (addresses.Length > 0)
            {
                adapterAddress = addresses[0].Address;
                if (addresses[0].IPv4Mask != null && !addresses[0].IPv4Mask.Equals(IPAddress.Any)) adapterMask = addresses[0].IPv4Mask;
            }
            uint mask = ToUInt(adapterMask), host = ToUInt(device) & ~mask;
            host = host + 1 == ~mask ? host - 1 : host + 1;
            suggestedAddress = FromUInt((ToUInt(device) & mask) | host);
            return false;
        }

        /// <summary>A SimLink network address: 172.26.0.0/16.</summary>
        public static bool IsSimLink(IPAddress address)
        {
            if (address.AddressFamily != AddressFamily.InterNetwork) return false;
            byte[] bytes = address.GetAddressBytes();
            return bytes[0] == 172 && bytes[1] == 26;
        }

        /// <summary>Sets the adapter to DHCP or to the static address through netsh, elevated; true when netsh succeeds.</summary>
        public static bool SetNetworkConfiguration(NetworkInterface adapter, bool dhcp, IPAddress address, IPAddress mask)
        {
            string arguments = dhcp
                ? string.Format("interface ip set address name=\"{0}\" source=dhcp", adapter.Name)
                : string.Format("interface ip set address name=\"{0}\" source=static address={1} mask={2}", adapter.Name, address, mask);
            Log.Info("Executing: netsh {0}", arguments);
            try
            {
                using (var process = Process.Start(new ProcessStartInfo("netsh", arguments) { Verb = "runas", UseShellExecute = true, WindowStyle = ProcessWindowStyle.Hidden }))
                {
                    process.WaitForExit();
                    Log.Info("Exit code: {0}", process.ExitCode);
                    return process.ExitCode == 0;
                }
            }
            catch (Exception e)
            {
                Log.Info(e, "SetNetworkConfiguration failed (was the elevation prompt canceled?)");
                return false;
            }
        }

        private static uint Network(IPAddress address, IPAddress mask)
        {
            return ToUInt(address) & ToUInt(mask);
        }

        private static uint ToUInt(IPAddress address)
        {
            byte[] b = address.GetAddressBytes();
            return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
        }

        private static IPAddress FromUInt(uint value)
        {
            return new IPAddress(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }
    }
}
