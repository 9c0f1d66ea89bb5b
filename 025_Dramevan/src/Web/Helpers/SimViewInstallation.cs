/*
 * Reads installation settings from the Web.config file in a given folder. The save-files folder
 * comes from the appSettings key pathToSaveFiles. The connection string named DramevanContext has
 * |DataDirectory| resolved, and the database file path is taken from it. Every property starts as
 * an empty string and stays empty when the folder is empty, the config is missing, or a lookup
 * fails, which is logged. IsValid tells whether both paths were found and the database file
 * exists; DbAdapter reads DbConnectionString and DbPath from here.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace Dramevan.Web.Helpers
{
    internal class SimViewInstallation
    {
        public string SaveFilesPath { get; private set; }
        public string DbConnectionString { get; private set; }
        public string DbPath { get; private set; }

        public SimViewInstallation(string simViewInstallPath)
        {
            SaveFilesPath = "";
            DbConnectionString = "";
            DbPath = "";

            if (String.IsNullOrEmpty(simViewInstallPath))
            {
                return;
            }
            // Ends the path with exactly one separator, so C:\site and C:\site\\ both become
            // C:\site\.
            string directory = simViewInstallPath.TrimEnd(new[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar;

            string path = directory + "Web.config";
            if (!File.Exists(path))
            {
                return;
            }
            try
            {

                XDocument doc = XDocument.Load(path);
                // First throws when an element or attribute is missing. The catch below then
                // leaves every property not yet read empty, so a missing appSettings also leaves
                // DbConnectionString and DbPath empty.
                var configuration = doc.Elements("configuration").First();

                var appsettings = configuration.Descendants("appSettings").First();
                var children = appsettings.Descendants("add");
                string temp;
                foreach (var child in children)
                {
                    temp = child.Attributes("key").First().Value.ToString();
                    if (temp.CompareTo("pathToSaveFiles") == 0)
                    {
                        SaveFilesPath = child.Attributes("value").First().Value.ToString();
                        SaveFilesPath = SaveFilesPath.TrimEnd(new[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar;
                        break;
                    }
                }

                var connectionstrings = configuration.Descendants("connectionStrings").First();
                children = connectionstrings.Descendants("add");
                foreach (var child in children)
                {
                    temp = child.Attributes("name").First().Value.ToString();
                    if (temp.CompareTo("DramevanContext") == 0)
                    {
                        DbConnectionString = child.Attributes("connectionString").First().Value.ToString();
                        string datadir = directory + "App_Data\\";
                        DbConnectionString = DbConnectionString.Replace("|DataDirectory|", datadir);
                        var parts = DbConnectionString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        string source = parts.FirstOrDefault(p => p.Trim().StartsWith("Data Source", StringComparison.OrdinalIgnoreCase)) ?? parts.LastOrDefault() ?? "";
                        // Example: Data Source=|DataDirectory|Db.sdf;Persist Security Info=False
                        // becomes Data Source=C:\site\App_Data\Db.sdf;... and DbPath
                        // C:\site\App_Data\Db.sdf. Without a Data Source part the last part is
                        // used, and without an equals sign IndexOf gives -1, so the whole part is
                        // kept.
                        DbPath = source.Substring(source.IndexOf("=") + 1).Trim();

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Could not read install path in web.config
                LoggerManager.LogException(ex);
            }
        }

        public bool IsValid()
        {
            // Both paths must be non-empty and the database file must exist; the save-files folder
            // itself is not checked.
            bool retval = (!String.IsNullOrEmpty(SaveFilesPath) && !String.IsNullOrEmpty(DbPath) && File.Exists(DbPath));
            return retval;
        }
    }
}
