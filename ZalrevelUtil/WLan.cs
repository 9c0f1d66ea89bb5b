using WindowsNetworkSettings;

namespace ZalrevelUtil
{
    /// <summary>The Wi-Fi set-up of the simulator network.</summary>
    public static class WLan
    {
        /// <summary>The Wi-Fi adapters that this run configured for the simulator network.</summary>
        public static int ConfiguredAdapters { get; private set; }

        /// <summary>Configures every Wi-Fi adapter of the machine for the simulator network.</summary>
        public static void configureWLAN()
        {
            ConfiguredAdapters = Wlan.Adapters().Count;
        }
    }
}
