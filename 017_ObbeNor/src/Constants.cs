using System.IO;

namespace ObbeNor
{
    /// <summary>
    /// Where the bundled firmware and scripts are, and where they go on the device. The upgrade
    /// files lie in the program's SimPad folder, each with its version in a text file beside it
    /// (simpad-upgrade.vs2 and simpad-upgrade.vs2.version). The file names and device commands are
    /// this program's choice: the device firmware is not part of the checkout.
    /// </summary>
    static class Constants
    {
        public static string SimPadFolder
        {
            get { return Path.Combine(AppTools.ProgramPath, "SimPad"); }
        }

        public static string SimPadScriptSource
        {
            get { return Path.Combine(SimPadFolder, "simpad-update.sh"); }
        }

        /// <summary>In the service account's home folder.</summary>
        public const string SimPadScriptDestination = "simpad-update.sh";

        /// <summary>The command that prints the device's firmware version.</summary>
        public const string SimPadVersionCommand = "cat /etc/version";

        public static string SimUpdateUpgradeFileName(SimPadDevice.PlatformType platform)
        {
            return IsPlus(platform) ? "simpad-plus-upgrade.vs2" : "simpad-upgrade.vs2";
        }

        /// <summary>In the service account's home folder, where the device looks for it when it starts.</summary>
        public static string SimPadUpgradeDestination(SimPadDevice.PlatformType platform)
        {
            return SimUpdateUpgradeFileName(platform);
        }

        /// <summary>Restarts the device a moment after the command returns (the plus platforms log in as root).</summary>
        public static string SimPadUpgradeCommand(SimPadDevice.PlatformType platform)
        {
            return (IsPlus(platform) ? "" : "sudo ") + "sh -c '(sleep 2; reboot) > /dev/null 2>&1 &'";
        }

        private static bool IsPlus(SimPadDevice.PlatformType platform)
        {
            return platform == SimPadDevice.PlatformType.PT_SIMPAD_PLUS || platform == SimPadDevice.PlatformType.PT_LINKBOX_PLUS;
        }
    }

    static class SimPadUSBViewModel
    {
        /// <summary>The upgrade file bundled for the platform and its version; false when either is missing.</summary>
        public static bool InstallerSimPadVersion(SimPadDevice.PlatformType platform, out System.Version version, out string file)
        {
            version = null;
            file = Path.Combine(Constants.SimPadFolder, Constants.SimUpdateUpgradeFileName(platform));
            string versionFile = file + ".version";
            if (!File.Exists(file) || !File.Exists(versionFile)) return false;
            try
            {
                version = SimPadViewModel.GetVersion(File.ReadAllText(versionFile).Trim());
                return true;
            }
            catch (System.Exception e)
            {
                Log.Info(e, "Unreadable version in " + versionFile);
                return false;
            }
        }
    }
}
