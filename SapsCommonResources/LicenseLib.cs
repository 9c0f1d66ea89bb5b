using ElteNoPublic.Tools;

namespace SapsCommonResources.Padlock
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
    }
}
