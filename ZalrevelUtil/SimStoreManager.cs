using Microsoft.Win32;

namespace ZalrevelUtil
{
    /// <summary>This machine's registration with SimStore, the content store, and its SimStore client program.</summary>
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
    
        /// <summary>The session's SimStore parameters: none are mirrored by this client.</summary>
        public void SetupParameters()
        {
        }

        public void Browse()
        {
            ApplicationExecuter.Start(Client, "/browse");
        }

        public void Options()
        {
            ApplicationExecuter.Start(Client, "/options");
        }

        public void Register()
        {
            ApplicationExecuter.Start(Client, "/register");
        }

        public void Synchronize()
        {
            ApplicationExecuter.Start(Client, "/synchronize");
        }

        public void Import()
        {
            ApplicationExecuter.Start(Client, "/import");
        }

        private const string Client = "SimStore.exe";
    }
}
