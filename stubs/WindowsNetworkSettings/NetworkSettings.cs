// Stand-in for the Windows firewall and Wi-Fi configuration that the client programs adjust, which
// do not exist here. The firewall keeps its program rules for the running process; there are no
// Wi-Fi adapters to configure.
using System.Collections.Generic;

namespace WindowsNetworkSettings
{
    public static class Firewall
    {
        private static readonly HashSet<string> allowedPrograms = new HashSet<string>();

        public static bool IsProgramAllowed(string program)
        {
            lock (allowedPrograms)
                return allowedPrograms.Contains(program);
        }

        public static void AllowProgram(string program)
        {
            lock (allowedPrograms)
                allowedPrograms.Add(program);
        }
    }

    public static class Wlan
    {
        /// <summary>The names of the Wi-Fi adapters of this machine: none.</summary>
        public static IList<string> Adapters()
        {
            return new List<string>();
        }
    }
}
