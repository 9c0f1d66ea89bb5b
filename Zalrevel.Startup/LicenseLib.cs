using System.Diagnostics;
using System.IO;
using ElteNoPublic.Tools;
using SapsCommonResources;

namespace Zalrevel.Startup
{
    /// <summary>The session licence of the program, from the licence system.</summary>
    public static class LicenseLib
    {
        /// <summary>True when the licence system grants the program a session licence.</summary>
        public static bool CheckAndSetSessionLicense()
        {
            string product = AssemblyInfo.GetAssemblyInfo(AssemblyInfoEnum.AssemblyName);
            bool licensed = LicenseService.LicenseServer.RequestSessionLicense(product);
            if (!licensed)
                Log.Info("No session licence for " + product);
            return licensed;
        }

        /// <summary>The licence manager program, where the user sees and activates the licences.</summary>
        public static class LicenseManager
        {
            public const string Program = "LicenseManager.exe";

            /// <summary>Starts the licence manager from the program's folder; waits for it to end when asked. False when it is not installed.</summary>
            public static bool OpenLicenseManagerApplication(bool waitForExit, bool minimized)
            {
                string path = Path.Combine(Path.GetDirectoryName(typeof(LicenseLib).Assembly.Location), Program);
                if (!File.Exists(path))
                {
                    Log.Error("The licence manager is not installed: " + path);
                    return false;
                }
                using (Process manager = Process.Start(new ProcessStartInfo(path) { WindowStyle = minimized ? ProcessWindowStyle.Minimized : ProcessWindowStyle.Normal }))
                {
                    if (waitForExit)
                        manager.WaitForExit();
                }
                return true;
            }
        }
    }
}
