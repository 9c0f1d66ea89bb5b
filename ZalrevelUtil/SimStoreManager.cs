using Microsoft.Win32;

namespace ZalrevelUtil
{
    /// <summary>This machine's registration with SimStore, the content store.</summary>
    public class SimStoreManager
    {
        private const string SimStoreKey = @"HKEY_CURRENT_USER\Software\Zalrevel Medical\SimStore";

        public static SimStoreManager Instance { get; } = new SimStoreManager();

        /// <summary>The device id SimStore gave this machine, or 0 when it has none.</summary>
        public int HasDeviceId
        {
            get
            {
                int id;
                return int.TryParse(Registry.GetValue(SimStoreKey, "DeviceId", null) as string, out id) ? id : 0;
            }
        }
    }
}
