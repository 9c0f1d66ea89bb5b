/*
 * Product info whose install state comes from the registry and whose update URLs are rewritten per
 * channel. The constructor finds the install folder either from a registry value or from a Program
 * Files relative path marked with '@', then reads the version from the registry. The product
 * counts as installed only when that folder exists and the version is non-empty. The three URL
 * getters share one rewrite. Release returns the stored URL, and Beta swaps the release folder for
 * the dev one and can insert customBetaLocation. Dev demands a customBetaLocation that starts with
 * Updates and contains a colon, which then supplies a folder and a file-name suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;

namespace UnifiedTools
{
    public class UpdaterBasedInstallationProductInfo : InstallationProductInfo
    {
        private string PathRegistryPath { get; set; }
        private string PathRegValue { get; set; }
        private string VersionRegistryPath { get; set; }
        private string VersionRegValue { get; set; }
        private string AutoUpdaterSubPath;

        /// <summary>
        /// updateURL and updateVersionURL serve partial updates, and the fullUpdater pair serves
        /// full ones; the getters pick a pair by fullUpdate.
        /// </summary>
        string updateURL = "";
        string updateVersionURL = "";
        string fullUpdaterURL = "";
        string fullUpdaterVersionURL = "";
        string title = "";
        string regVersion = "";
        string regMain = "";
        string launch = "";

        Version currentVersion = new Version("0.0.0.0");
        string sCurrentVersion = "";
        string icon = "";
        string infoURL = "";

        public UpdaterBasedInstallationProductInfo()
        {
        }

        public UpdaterBasedInstallationProductInfo(string aName, string aMainRegPath, string aVersionRegPath, string aVersionRegValue, string aPathRegPath, string aPathRegValue, List<InstallationManager.InstallationEnum> aSubInstallers = null, string aPathToUpdaterFile = null)
            : this()
        {
            if (aSubInstallers != null)
            {
                SubInstallers = aSubInstallers;
            }
            else
            {
                SubInstallers = new List<InstallationManager.InstallationEnum>();
            }
            AutoUpdaterSubPath = aPathToUpdaterFile;
            ProductName = aName;
            PathRegistryPath = aPathRegPath;
            VersionRegistryPath = aVersionRegPath;
            PathRegValue = aPathRegValue;
            VersionRegValue = aVersionRegValue;
            MainRegistryPath = aMainRegPath;
            try
            {
                // A null PathRegistryPath leaves InstallPath unset, so the product is not
                // installed.
                if (PathRegistryPath != null)
                {
                    if (PathRegistryPath.StartsWith("@"))
                    {
                        if (!Directory.Exists(InstallPath))
                        {
                            // '@' marks a path under Program Files, e.g. @Vendor\App gives
                            // <Program Files>\Vendor\App.
                            InstallPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles), PathRegistryPath.Substring(1));
                        }
                    }
                    else
                    {
                        // Otherwise PathRegistryPath is a full registry key and PathRegValue names
                        // the value holding the path.
                        InstallPath = GetRegistryValue(PathRegistryPath, PathRegValue);

                        if (!String.IsNullOrEmpty(InstallPath) && InstallPath.StartsWith("\"") && InstallPath.EndsWith("\""))
                        {
                            InstallPath = InstallPath.Substring(1, InstallPath.Length - 2);
                        }

                        // A value that is not an existing folder is taken as a file and cut down
                        // to its folder, e.g. C:\App\app.exe gives C:\App.
                        if (!String.IsNullOrEmpty(InstallPath) && !System.IO.Directory.Exists(InstallPath))
                        {
                            InstallPath = System.IO.Path.GetDirectoryName(InstallPath);
                        }
                    }
                }
            }
            catch { }

            // Errors while resolving the path were swallowed, so this existence test alone decides
            // the first stage.
            Installed = ((InstallPath != null) && (InstallPath != "") && (Directory.Exists(InstallPath)));

            if (Installed)
            {
                if (File.Exists(InstallPath) && (!Directory.Exists(InstallPath)))
                {
                    InstallPath = Path.GetDirectoryName(InstallPath);
                }
                
                // A '#' prefix skips the registry read, leaving Version as "" and Installed false;
                // VersionRegistryPath must be non-null here.
                if(!VersionRegistryPath.StartsWith("#"))
                {
                    Version = GetRegistryValue(VersionRegistryPath, VersionRegValue);
                }
                Installed = ((Version != null) && (Version != ""));
            }
        }

        public override bool InitializeAutoUpdate()
        {
            return false;
        }

        public override string GetUpdateDownloadURL(bool fullUpdate, AutoUpdateLocationEnum location, string customBetaLocation = null)
        {
            string result = null;
            if (fullUpdate)
            {
                result = fullUpdaterURL;
            }
            else
            {
                result = updateURL;
            }

            // Release, and any other value, falls through the switch and returns the stored URL
            // unchanged.
            switch (location)
            {
                case AutoUpdateLocationEnum.Beta:
                    if (String.IsNullOrEmpty(customBetaLocation))
                    {
                        // Beta with no custom location: software/release/Updates/App.exe becomes
                        // software/dev/Updates/App.exe.
                        result = result.Replace("/release/", "/dev/");
                    }
                    else
                    {
                        // The custom text follows /Updates/ directly, so qa/ gives
                        // software/dev/Updates/qa/App.exe; without its own trailing slash, it
                        // joins the file name.
                        result = result.Replace("/release/", "/dev/").Replace("/Updates/", "/Updates/" + customBetaLocation);
                    }
                    break;
                case AutoUpdateLocationEnum.Dev:
                    string eText = Decrypt(customBetaLocation);
                    // The chained checks require the text to begin with Updates and contain a
                    // colon, and anything else gives null; a null customBetaLocation throws on
                    // StartsWith.
                    if ((!eText.StartsWith("Up")) || (!eText.Substring(2).StartsWith("da")) || (!eText.Substring(4).StartsWith("te")) || (!eText.Substring(6).StartsWith("s")) || (eText.IndexOf(":") < 0))
                    {
                        return null;
                    }
                    else
                    {
                        // With UpdatesQA:_2, the part before the colon replaces the Updates
                        // folder, and the part after is appended before .exe and .txt. So
                        // software/release/Updates/App.exe becomes
                        // devsoftware/dev/UpdatesQA/App_2.exe.
                        string url = result.Replace("software", "devsoftware").Replace("/release/", "/dev/")
                                .Replace("/Updates/", "/" + eText.Substring(0, eText.IndexOf(":")) + "/").Replace(".exe", eText.Substring(eText.IndexOf(":") + 1) + ".exe")
                                .Replace(".txt", eText.Substring(eText.IndexOf(":") + 1) + ".txt");
                        // Keeps _version last: App_version.txt first becomes App_version_2.txt,
                        // then App_2.txt, then App_2_version.txt.
                        if (url.Contains("_version") && (url.Contains(".txt")))
                        {
                            url = url.Replace("_version", "").Replace(".txt", "_version.txt");
                        }
                        result = url;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Same channel rewrite as GetUpdateDownloadURL, applied to the version-file URL for the
        /// chosen package.
        /// </summary>
        public override string GetUpdateVersionURL(bool fullUpdate, AutoUpdateLocationEnum location, string customBetaLocation = null)
        {
            string result = null;
            if (fullUpdate)
            {
                result = fullUpdaterVersionURL;
            }
            else
            {
                result = updateVersionURL;
            }
            switch (location)
            {
                case AutoUpdateLocationEnum.Beta:
                    if (String.IsNullOrEmpty(customBetaLocation))
                    {
                        result = result.Replace("/release/", "/dev/");
                    }
                    else
                    {
                        result = result.Replace("/release/", "/dev/").Replace("/Updates/", "/Updates/" + customBetaLocation);
                    }
                    break;
                case AutoUpdateLocationEnum.Dev:
                    string eText = Decrypt(customBetaLocation);
                    if ((!eText.StartsWith("Up")) || (!eText.Substring(2).StartsWith("da")) || (!eText.Substring(4).StartsWith("te")) || (!eText.Substring(6).StartsWith("s")) || (eText.IndexOf(":") < 0))
                    {
                        return null;
                    }
                    else
                    {
                        string url = result.Replace("software", "devsoftware").Replace("/release/", "/dev/")
                                .Replace("/Updates/", "/" + eText.Substring(0, eText.IndexOf(":")) + "/").Replace(".exe", eText.Substring(eText.IndexOf(":") + 1) + ".exe")
                                .Replace(".txt", eText.Substring(eText.IndexOf(":") + 1) + ".txt");
                        if (url.Contains("_version") && (url.Contains(".txt")))
                        {
                            url = url.Replace("_version", "").Replace(".txt", "_version.txt");
                        }
                        result = url;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Same rewrite, applied to infoURL; there is no choice between full and partial packages
        /// here.
        /// </summary>
        public override string GetUpdateInformationURL(AutoUpdateLocationEnum location, string customBetaLocation = null)
        {
            string result = infoURL;
            switch (location)
            {
                case AutoUpdateLocationEnum.Beta:
                    if (String.IsNullOrEmpty(customBetaLocation))
                    {
                        result = result.Replace("/release/", "/dev/");
                    }
                    else
                    {
                        result = result.Replace("/release/", "/dev/").Replace("/Updates/", "/Updates/" + customBetaLocation);
                    }
                    break;
                case AutoUpdateLocationEnum.Dev:
                    string eText = Decrypt(customBetaLocation);
                    if ((!eText.StartsWith("Up")) || (!eText.Substring(2).StartsWith("da")) || (!eText.Substring(4).StartsWith("te")) || (!eText.Substring(6).StartsWith("s")) || (eText.IndexOf(":") < 0))
                    {
                        return null;
                    }
                    else
                    {
                        string url = result.Replace("software", "devsoftware").Replace("/release/", "/dev/")
                                .Replace("/Updates/", "/" + eText.Substring(0, eText.IndexOf(":")) + "/").Replace(".exe", eText.Substring(eText.IndexOf(":") + 1) + ".exe")
                                .Replace(".txt", eText.Substring(eText.IndexOf(":") + 1) + ".txt");
                        if (url.Contains("_version") && (url.Contains(".txt")))
                        {
                            url = url.Replace("_version", "").Replace(".txt", "_version.txt");
                        }
                        result = url;
                    }
                    break;
            }
            return result;
        }
    }
}
