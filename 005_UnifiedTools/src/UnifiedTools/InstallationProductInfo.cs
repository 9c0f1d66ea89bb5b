using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Runtime.InteropServices.Automation;
using System.IO;


namespace UnifiedTools
{
    /// <summary>
    /// Describes one installed companion product and its update addresses; the base class offers no
    /// auto-update and returns null for every address.
    /// </summary>
    public class InstallationProductInfo
    {
        public enum AutoUpdateLocationEnum
        {
            Release,
            Beta,
            Dev
        }

        public InstallationProductInfo()
        {
            // Starts as empty rather than null so string checks on Version need no null guard.
            Version = "";
        }

        public virtual bool InitializeAutoUpdate()
        {
            return false;
        }

        public virtual string GetUpdateDownloadURL(bool fullUpdate, AutoUpdateLocationEnum location, string customBetaLocation = null)
        {
            return null;
        }

        public virtual string GetUpdateVersionURL(bool fullUpdate, AutoUpdateLocationEnum location, string customBetaLocation = null)
        {
            return null;
        }

        public virtual string GetUpdateInformationURL(AutoUpdateLocationEnum location, string customBetaLocation = null)
        {
            return null;
        }

        /// <summary>
        /// Returns false to signal that this product does not install its own download; success
        /// stays true so callers see no failure.
        /// </summary>
        public virtual bool InstallDownloadedFile(string targetFile, out bool success, out string error)
        {
            success = true;
            error = null;
            return false;
        }

        /// <summary>
        /// By default the update is fetched as a separate download.
        /// </summary>
        public virtual bool IsDownloadSeparate()
        {
            return true;
        }

        public string ProductName { get; set; }
        public bool Installed { get; set; }
        public string Version { get; set; }
        public string InstallPath { get; set; }
        public List<InstallationManager.InstallationEnum> SubInstallers { get; set; }
        public string MainRegistryPath { get; set; }
        public string MainExecutable { get; set; }
        public string Icon { get; set; }

        /// <summary>
        /// The registry write and remove methods always throw on this platform, so callers must
        /// catch or avoid them.
        /// </summary>
        public void RemoveProductRegistryKey(string key)
        {
            throw new Exception("RemoveProductRegistryKey: Not implementation made for Silverlight currently");
        }

        public void RemoveProductRegistryEntry(string key, string value)
        {
            throw new Exception("RemoveProductRegistryKey: Not implementation made for Silverlight currently");
        }

        public void SetProductRegistryEntry(string key, string value, string content)
        {
            throw new Exception("SetProductRegistryEntry: Not implementation made for Silverlight currently");
        }

        public string GetProductRegistryEntry(string value)
        {
            return GetRegistryValue(MainRegistryPath, value);
        }

        /// <summary>
        /// Joins the sub key under the main path with a backslash, e.g. main path "HKCU\Soft\X" and
        /// key "Cfg" read from "HKCU\Soft\X\Cfg".
        /// </summary>
        public string GetProductRegistryEntry(string key, string value)
        {
            return GetRegistryValue(MainRegistryPath + "\\" + key, value);
        }

        public string[] GetProductRegistrySubKeys(string key)
        {
            return GetRegistrySubKeys(MainRegistryPath, key);
        }

        public string[] GetProductRegistrySubKeys()
        {
            return GetRegistrySubKeys(MainRegistryPath, null);
        }

        /// <summary>
        /// Always returns an empty array here: either the key is null or the thrown exception is
        /// caught.
        /// </summary>
        protected string[] GetRegistrySubKeys(string key, string value)
        {
            if (key == null)
            {
                return new string[] { };
            }
            try
            {
                throw new Exception("GetRegistrySubKeys: No implementation made for Silverlight currently");
            }
            catch
            {
                return new string[] { };
            }
        }

        /// <summary>
        /// Returns "" rather than null whenever the value cannot be read, so callers only test for
        /// empty.
        /// </summary>
        protected string GetRegistryValue(string key, string value)
        {
            if (key == null)
            {
                return "";
            }

            // COM automation is only reachable out of browser with elevated trust, so registry
            // reads yield "" in the browser.
            if ((Application.Current.IsRunningOutOfBrowser) && (Application.Current.HasElevatedPermissions) && (AutomationFactory.IsAvailable))
            {
                try
                {
                    dynamic shell = AutomationFactory.CreateObject("WScript.Shell");
                    string path = key + "\\" + value;
                    // WScript.Shell treats the part after the last backslash as the value name, so
                    // the key and value are joined into one path.
                    return shell.RegRead(path);
                }
                catch (System.IO.FileNotFoundException)
                {
                }
            }

            return "";
        }

        /// <summary>
        /// Encrypt and Decrypt currently return their input unchanged.
        /// </summary>
        public static string Encrypt(string plainText)
        {
            return plainText;
        }

        public static string Decrypt(string encryptedText)
        {
            return encryptedText;
        }
    }
}
