/*
 * Base description of an installed product: its name, install path, version and main registry key,
 * plus update hooks that subclasses override. The default hooks report no auto-update, no update
 * URLs and an install that was not handled. Registry helpers address keys by full path, starting
 * with a hive name. Reads go through Registry.GetValue and return "" or an empty array when
 * something is missing. Deletions open the key through OpenRegistryKey, which parses the hive
 * itself. MainRegistryPath must be set before the write and delete methods are used.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using Microsoft.Win32;
using System.IO;


namespace UnifiedTools
{
    public class InstallationProductInfo
    {
        /// <summary>
        /// Update channel for the URL getters; ignored here, and rewritten into URLs by
        /// UpdaterBasedInstallationProductInfo.
        /// </summary>
        public enum AutoUpdateLocationEnum
        {
            Release,
            Beta,
            Dev
        }

        public InstallationProductInfo()
        {
            Version = "";
        }

        /// <summary>
        /// False here; a subclass returns true once it can answer the update queries.
        /// </summary>
        public virtual bool InitializeAutoUpdate()
        {
            return false;
        }

        /// <summary>
        /// Null here means no URL; in subclasses, fullUpdate chooses between the full and partial
        /// packages.
        /// </summary>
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
        /// The result tells whether the product ran the install itself. Here it did not, yet
        /// success is true and error is null, so readers of the out values see no failure.
        /// </summary>
        public virtual bool InstallDownloadedFile(string targetFile, out bool success, out string error)
        {
            success = true;
            error = null;
            return false;
        }

        public virtual bool IsDownloadSeparate()
        {
            return true;
        }

        public string ProductName { get; set; }
        public bool Installed { get; set; }
        public string Version { get; set; }
        public string InstallPath { get; set; }
        public List<InstallationManager.InstallationEnum> SubInstallers { get; set; }
        /// <summary>
        /// A full path such as HKEY_CURRENT_USER\Software\X; every product registry method appends
        /// to it.
        /// </summary>
        public string MainRegistryPath { get; set; }
        public string MainExecutable { get; set; }
        public string Icon { get; set; }

        /// <summary>
        /// Deletes the sub key of the product key with everything under it; a missing key is left
        /// alone.
        /// </summary>
        public void RemoveProductRegistryKey(string key)
        {
            using (RegistryKey productKey = OpenRegistryKey(MainRegistryPath, true))
            {
                if (productKey != null)
                {
                    productKey.DeleteSubKeyTree(key, false);
                }
            }
        }

        /// <summary>
        /// Deletes one value under MainRegistryPath\key; a missing key or a missing value passes
        /// without error.
        /// </summary>
        public void RemoveProductRegistryEntry(string key, string value)
        {
            using (RegistryKey registryKey = OpenRegistryKey(MainRegistryPath + "\\" + key, true))
            {
                if (registryKey != null)
                {
                    registryKey.DeleteValue(value, false);
                }
            }
        }

        /// <summary>
        /// Writes a string value under the product key, creating the sub key when needed.
        /// </summary>
        public void SetProductRegistryEntry(string key, string value, string content)
        {
            Registry.SetValue(MainRegistryPath + "\\" + key, value, content);
        }

        public string GetProductRegistryEntry(string value)
        {
            return GetRegistryValue(MainRegistryPath, value);
        }

        /// <summary>
        /// Reads value from the sub key key of the product key. For example, key Settings and value
        /// Path read value Path of MainRegistryPath\Settings; gives "" when absent.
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
        /// The names of the sub keys of key\value (of key itself when value is null); empty when
        /// the key is null or cannot be opened.
        /// </summary>
        protected string[] GetRegistrySubKeys(string key, string value)
        {
            if (key == null)
            {
                return new string[] { };
            }
            try
            {
                // Opened read-only; any exception, such as denied access, also gives an empty
                // array.
                using (RegistryKey registryKey = OpenRegistryKey(value == null ? key : key + "\\" + value, false))
                {
                    return registryKey == null ? new string[] { } : registryKey.GetSubKeyNames();
                }
            }
            catch
            {
                return new string[] { };
            }
        }

        protected string GetRegistryValue(string key, string value)
        {
            if (key == null)
            {
                return "";
            }

            // Registry.GetValue gives null for an absent key and the default, null, for an absent
            // value, so both become "". Other types pass through ToString, so a DWORD 5 reads as
            // "5".
            object content = Registry.GetValue(key, value, null);
            return content == null ? "" : content.ToString();
        }

        /// <summary>
        /// Opens a key given by its full path, such as "HKEY_LOCAL_MACHINE\Software\X"; null when
        /// it does not exist.
        /// </summary>
        internal static RegistryKey OpenRegistryKey(string path, bool writable)
        {
            // Splits at the first backslash: HKEY_CURRENT_USER\Software\X gives root
            // HKEY_CURRENT_USER and sub key Software\X.
            int separator = path.IndexOf('\\');
            string rootName = separator < 0 ? path : path.Substring(0, separator);
            string subKey = separator < 0 ? "" : path.Substring(separator + 1);
            RegistryKey root;
            // Only these four full hive names match, in any letter case; abbreviations such as
            // HKLM throw.
            switch (rootName.ToUpperInvariant())
            {
                case "HKEY_LOCAL_MACHINE": root = Registry.LocalMachine; break;
                case "HKEY_CURRENT_USER": root = Registry.CurrentUser; break;
                case "HKEY_CLASSES_ROOT": root = Registry.ClassesRoot; break;
                case "HKEY_USERS": root = Registry.Users; break;
                default: throw new ArgumentException("Unknown registry root in " + path);
            }
            return root.OpenSubKey(subKey, writable);
        }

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
