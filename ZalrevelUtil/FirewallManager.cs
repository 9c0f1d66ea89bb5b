using System.Reflection;
using WindowsNetworkSettings;

namespace ZalrevelUtil
{
    /// <summary>The firewall rule that lets the running program (the patient monitor, the instructor console) reach the simulator.</summary>
    public static class FirewallManager
    {
        private static string PatientMonitor
        {
            get { return Assembly.GetEntryAssembly() != null ? Assembly.GetEntryAssembly().Location : "PatientMonitorApplication.exe"; }
        }

        public static bool CheckPMFirewall()
        {
            return Firewall.IsProgramAllowed(PatientMonitor);
        }

        public static void RepairPMFirewall()
        {
            Firewall.AllowProgram(PatientMonitor);
        }

        public static bool CheckFirewall()
        {
            return CheckPMFirewall();
        }

        public static void RepairFirewall()
        {
            RepairPMFirewall();
        }
    }
}
