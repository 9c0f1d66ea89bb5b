/*
 * Checks how ServerAddresses reports the machine's IPv4 addresses to callbacks: a full replay on
 * subscribe and unsubscribe, and only the differences when a scan runs over a known previous set.
 * Scanner seeds the protected address set and calls _Update under the lock, and MachineAddresses
 * builds the expected list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Dramevan.Net;
using Xunit;

public class ServerAddressesTests
{
    // Lets a test stand in for the previous scan and run the next one.
    private class Scanner : ServerAddresses
    {
        /// <summary>
        /// Replacing _addresses before _Update makes the given addresses the previous scan, so
        /// callbacks see only what the live scan adds to or drops from them.
        /// </summary>
        public void Rescan(params IPAddress[] previous)
        {
            lock (this)
            {
                _addresses = new HashSet<IPAddress>(previous);
                _Update();
            }
        }
    }

    private static List<IPAddress> MachineAddresses()
    {
        // Only interfaces that are up and only IPv4 unicast addresses count.
        return NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up)
            .SelectMany(n => n.GetIPProperties().UnicastAddresses)
            .Select(a => a.Address)
            .Where(a => a.AddressFamily == AddressFamily.InterNetwork)
            .ToList();
    }

    [Fact]
    public void ReplaysTheMachinesIPv4AddressesOnSubscribeAndUnsubscribe()
    {
        var addresses = new ServerAddresses();
        var added = new List<IPAddress>();
        var removed = new List<IPAddress>();
        ServerAddresses.tFnCallback callback = (a, action) =>
            (action == ServerAddresses.Action.Added ? added : removed).Add(a);

        addresses.AddCallback(callback);
        addresses.RemoveCallback(callback);

        List<IPAddress> expected = MachineAddresses();
        Assert.NotEmpty(expected);
        // Both sides are sorted by their text, so only the set of addresses is compared, not its
        // order.
        Assert.Equal(expected.OrderBy(a => a.ToString()), added.OrderBy(a => a.ToString()));
        Assert.Equal(expected.OrderBy(a => a.ToString()), removed.OrderBy(a => a.ToString()));
    }

    [Fact]
    public void ARescanReportsOnlyWhatChanged()
    {
        var scanner = new Scanner();
        var events = new List<string>();
        // With false as the second argument nothing is replayed on subscribe, so events holds only
        // what the rescan reports.
        scanner.AddCallback((a, action) => events.Add(action + " " + a), false);
        List<IPAddress> current = MachineAddresses();
        var gone = IPAddress.Parse("203.0.113.7");

        // The first address was missing before and the documentation address has disappeared.
        scanner.Rescan(current.Skip(1).Concat(new[] { gone }).ToArray());

        // current[0] needs the machine to have at least one IPv4 address.
        Assert.Equal(new[] { "Added " + current[0], "Removed " + gone }, events);
    }
}
