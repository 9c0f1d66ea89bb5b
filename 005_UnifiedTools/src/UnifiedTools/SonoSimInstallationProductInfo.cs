using System;
using System.IO;
using System.Windows;

namespace UnifiedTools
{
    public class SonoSimInstallationProductInfo : InstallationProductInfo
    {
        const string _toolRegistry = @"HKEY_CURRENT_USER\Software\SonoSim\SonoSimController";

        const string _productName = "SonoSim";

        string _tool;
        /// <summary>
        /// Release-notes URL cached by InitializeAutoUpdate and returned by
        /// GetUpdateInformationURL; null before that call.
        /// </summary>
        string info;

        public SonoSimInstallationProductInfo()
        {
            try
            {
                ProductName = _productName;
                Icon = null;
                MainRegistryPath = _toolRegistry;
                throw new Exception("RemoveProductRegistryKey: Not implementation made for Silverlight currently");
            }
            catch
            {
                Installed = false;
            }
        }

        /// <summary>
        /// Without arguments, gives the bare tool path. With --latest-version, gives the path in
        /// double quotes, then a space, then --latest-version.
        /// </summary>
        public string GetToolString(string arguments = null)
        {
            if (arguments == null)
            {
                return _tool;
            }
            return "\"" + _tool + "\" " + arguments;
        }

        protected string ExecuteTool(string arguments, bool elevate = false)
        {
            if (_tool == null)
                return null;
            return null;
        }

        public override bool InitializeAutoUpdate()
        {
            if (File.Exists(_tool))
            {
                info = ExecuteTool("--release-notes-url");
                return true;
            }
            return false;
        }

        public override string GetUpdateDownloadURL(bool fullUpdate, AutoUpdateLocationEnum location, string customBetaLocation = null)
        {
            if (fullUpdate)
            {
                return null;
            }
            try
            {
                string ret = ExecuteTool("--download-url");
                if ((ret != null) && (ret.StartsWith("http")))
                {
                    return "cmd://\"" + _tool + "\" --download-url";
                }
            }
            catch { }
            return "http://upgrade.sonosim.com/Software/";
        }

        public override string GetUpdateVersionURL(bool fullUpdate, AutoUpdateLocationEnum location, string customBetaLocation = null)
        {
            if (fullUpdate)
            {
                return null;
            }
            return "cmd://\"" + _tool + "\" --latest-version";
        }

        public override string GetUpdateInformationURL(AutoUpdateLocationEnum location, string customBetaLocation = null)
        {
            return info;
        }

        /// <summary>
        /// Always reports the install as handled here; success is whether the elevated --upgrade
        /// run returned any output.
        /// </summary>
        public override bool InstallDownloadedFile(string targetFile, out bool success, out string error)
        {
            string s = ExecuteTool("--upgrade \"--upgrade-path=" + targetFile + "\"", true);
            success = s != null;
            error = null;
            return true;
        }

        public override bool IsDownloadSeparate()
        {
            try
            {
                string ret = ExecuteTool("--download-url");
                if ((ret != null) && (ret.StartsWith("http")))
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// A reply of 12345 gives 12345; a null, non-numeric or out-of-int-range reply makes
        /// int.Parse throw and gives 0.
        /// </summary>
        public long GetUpdateSize()
        {
            try
            {
                return int.Parse(ExecuteTool("--upgrade-download-size"));
            }
            catch
            {
                return 0;
            }
        }
        public string GetCaseLegendsURL()
        {
            try
            {
                return ExecuteTool("--case-legend-url");
            }
            catch
            {
                return "";
            }
        }
    }
}
