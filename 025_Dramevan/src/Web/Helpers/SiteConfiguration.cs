/*
 * Gathers the site's settings. Most values come from web.config app settings, with a built-in
 * default when a key is missing. Product names come from the ZALREVEL_SIMVIEWER environment
 * variable, and the SMTP state and server name come from the ServerConfig table through an
 * IUnitOfWork. WorkingDirectory decides where data lives: it stays off the database while
 * migrations are pending, otherwise prefers the stored path, creates the folder with inherited
 * Modify rights, falls back to the app setting path, and writes the chosen path back.
 */
using System;
using System.Configuration;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Linq;
using Dramevan.Repositories.Interfaces;
using Dramevan.Web.Model;
using Dramevan.Repositories.Migrations;
using System.Data.Entity.Migrations;
using Unity;

namespace Dramevan.Web.Helpers
{
    public static class SiteConfiguration
    {
        /// <summary>The working folder of the app setting pathToSaveFiles; a relative one is taken from the site's folder.</summary>
        public static string FactoryWorkingDirectory
        {
            get { return Path.Combine(System.Web.HttpRuntime.AppDomainAppPath, ConfigurationManager.AppSettings["pathToSaveFiles"]); }
        }

        /// <summary>
        /// Resolves the data folder in stages: the app setting path, then a non-empty path stored
        /// in ServerConfig, then creation of that folder, then the app setting path as a fallback.
        /// The path that ends up existing is saved to ServerConfig, so later calls start from it.
        /// </summary>
        public static string WorkingDirectory(IUnitOfWork unitOfWork)
        {
           
            string workingDirectory = FactoryWorkingDirectory;

            // DbMigrator compares the migrations in Dramevan.Repositories.Migrations with those
            // applied to the database; with any pending, the app setting path is returned without
            // creating the folder.
            var dbMigrator = new DbMigrator(new Dramevan.Repositories.Migrations.Configuration());

            if (dbMigrator.GetPendingMigrations().Count() > 0)
            {
                // no database access beyond this point 
                // database may be broken by changes.
                return workingDirectory;
            }


            // Each SingleOrDefault is a separate query and throws if ServerConfig holds more than
            // one row; a missing row or empty stored path keeps the app setting path.
            if (unitOfWork.ServerConfig.Get().SingleOrDefault() != null
                && !string.IsNullOrEmpty(unitOfWork.ServerConfig.Get().SingleOrDefault().WorkingDirectory))
            {
                workingDirectory = unitOfWork.ServerConfig.Get().SingleOrDefault().WorkingDirectory;
            }

            // Creation errors are logged rather than thrown, so the fallback below still gets its
            // turn.
            bool created = false;
            try
            {
                created = CreateWorkingDirectory(workingDirectory);
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);
            }
            if (created)
            {
                return workingDirectory;
            }
            
            // Reached when CreateWorkingDirectory returned false or threw; a stored path that
            // cannot be created falls back to the app setting path.
            if (!Directory.Exists(workingDirectory))
            {
                // The fallback is created outside any try, so a failure here reaches the caller.
                workingDirectory = FactoryWorkingDirectory;
                CreateWorkingDirectory(workingDirectory);
            }

            // When neither path exists at this point, the caller gets DirectoryNotFoundException
            // with the resource message.
            if (!Directory.Exists(workingDirectory))
                throw new DirectoryNotFoundException(Dramevan.Shared.AppResources.SiteConfiguration_RecordingDirectoryCannotBeCreatedErrorMessage);

            try
            {
                // Writes the path into the first ServerConfig row; with no row serverConfig is
                // null, and that exception is logged like any failed save.
                var serverConfig = unitOfWork.ServerConfig.Get().FirstOrDefault();
                serverConfig.WorkingDirectory = workingDirectory;
                unitOfWork.ServerConfig.Update(serverConfig);
                unitOfWork.Save();
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);
                // ignore exceptions such as database not migrated. This is done afterwards
            }
            return workingDirectory;
        }

        /// <summary>
        /// Returns true at once for an existing folder and leaves its access rules untouched. A new
        /// folder gets an Allow rule granting Modify to the World SID, inherited by files and
        /// subfolders. The result is the Exists flag from the second CreateDirectory call on that
        /// folder.
        /// </summary>
        private static bool CreateWorkingDirectory(string workingDirectory)
        {
            if (Directory.Exists(workingDirectory))
                return true;
            DirectoryInfo dirInfo = Directory.CreateDirectory(workingDirectory);
            DirectorySecurity dirSecurity = dirInfo.GetAccessControl();
            // Add the FileSystemAccessRule to the security settings.
            dirSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
            // Set the new access settings.
            dirInfo.SetAccessControl(dirSecurity);

            DirectoryInfo aDirectory = Directory.CreateDirectory(workingDirectory, dirSecurity);
            return aDirectory.Exists;
        }

        public static string LogFilePath
        {
            get
            {
                var path = ConfigurationManager.AppSettings["logFilePath"];

                if (string.IsNullOrEmpty(path))
                {
                    // With no logFilePath setting, logs go to a LogFiles folder inside the Windows
                    // system directory.
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "LogFiles");
                }
                else
                {
                    // %SIMVIEWTYPE% is replaced before expansion. The three folder tokens are
                    // replaced only if still present afterwards, that is, when no environment
                    // variable of that name exists. On a server, %PROGRAMDATA%\%SIMVIEWTYPE%\Logs
                    // becomes the ProgramData folder plus \SimViewServer\Logs.
                    path = (Environment.ExpandEnvironmentVariables(path.Replace("%SIMVIEWTYPE%", IsSimViewer ? "SimViewer" : "SimViewServer")))
                        .Replace("%PROGRAMDATA%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData))
                            .Replace("%PUBLIC%", Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments))
                                .Replace("%LOCALAPPDATA%", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                }
                return path;
            }
        }

        public static string logLevel {
            get
            {
                // A missing or empty logLevel setting yields "None".
                var logLevel = ConfigurationManager.AppSettings["logLevel"];

                if (!string.IsNullOrEmpty(logLevel))
                {
                    return logLevel;
                }
                return "None";
            }
        }

        public static bool IsSimViewer
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("ZALREVEL_SIMVIEWER");
                // && binds tighter than ||, so this is true exactly when the variable is "1" or
                // "2"; unset or any other value gives false.
                return (env != null && env == "1" || env == "2");
            }
        }

        public static SimViewerType SimViewerType
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("ZALREVEL_SIMVIEWER");
                int val = 0;
                // An unset or non-numeric value leaves val at 0; Enum.ToObject does not check that
                // the number is a defined SimViewerType member.
                int.TryParse(env, out val);
                return (SimViewerType)Enum.ToObject(typeof(SimViewerType), val);
            }
        }

        public static string ProductCode
        {
            get
            {
                // A server build gets the server name; a viewer is named by SimViewerType, Default
                // or otherwise. ProductName below branches the same way.
                if(IsSimViewer)
                {
                    if (SimViewerType == Model.SimViewerType.Default)
                        return "SimViewer";
                    else
                        return "SimViewer mobile";
                }
                else
                {
                    return "SimView Server";
                }
            }
        }

        public static string ProductName
        {
            get
            {
                if (IsSimViewer)
                {
                    if (SimViewerType == Model.SimViewerType.Default)
                        return "Session Viewer";
                    else
                        return "SimView Mobile";
                }
                else
                {
                    return "SimView Server";
                }
            }
        }

        public static long FreeSpaceThresholdStartRecording
        {
            get
            {
                // The setting is in megabytes: "500" gives 524,288,000 bytes, and a missing key
                // gives 400 MB, 419,430,400 bytes.
                var val = ConfigurationManager.AppSettings["freeSpaceThresholdStartRecording"];
                if (val == null)
                    return 400 * 1024 * 1024;
                else
                    return Convert.ToInt64(val) * 1024 * 1024;
            }
        }

        public static long FreeSpaceThresholdStopRecording
        {
            get
            {
                // With the 400 MB default this is 367,001,600 bytes, so recording stops at less
                // free space than is needed to start it.
                return FreeSpaceThresholdStartRecording - (50 *1024*1024); // 50MB difference for stop threshold
            }
        }

        public static long PercentageFullThreshold
        {
            get
            {
                return 70;
            }
        }

        public static long FreeSpaceFullThreshold
        {
            get
            {
                // The setting is in gigabytes: "10" gives 10,737,418,240 bytes. The L suffix makes
                // the last multiplication long, since 30 GB is 32,212,254,720, beyond int range.
                var val = ConfigurationManager.AppSettings["freeSpaceMinimumFullThresholdInGB"];
                if (val == null)
                    return 30 * 1024 * 1024 * 1024L; // 30 GB
                else
                    return Convert.ToInt64(val) * 1024 * 1024 * 1024; // GB
            }
        }

        public static TimeSpan MaxRecordingTimeSpan
        {
            get
            {
                // TimeSpan.Parse reads values such as "02:30:00" for two and a half hours;
                // malformed text throws FormatException.
                var val = ConfigurationManager.AppSettings["maxRecordingTimeSpan"];
                if (val == null)
                    return Dramevan.Web.Helpers.MaxRecordingTimer.DEFAULT_MAXRECORDING_TIMESPAN;
                else
                    return System.TimeSpan.Parse(val);
            }
        }

        public static bool EnableCPRdata
        {
            get
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case and throws on
                // other text; the same holds for the flags below.
                var val = ConfigurationManager.AppSettings["enableCPRData"];
                if (val == null)
                    return false;
                else
                    return Convert.ToBoolean(val);
            }
        }

        public static string BuildVersion
        {
            get
            {
                var defaultValue = "0.0.0.0";
                if (ConfigurationManager.AppSettings["buildVersion"].ToString().Equals(defaultValue))
                {
                    Version version = typeof(MvcApplication).Assembly.GetName().Version;
                    return string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
                }
                else
                {
                    return ConfigurationManager.AppSettings["buildVersion"];
                }
            }
        }

        public static bool ShowDiagnostics
        {
            get
            {
                var val = ConfigurationManager.AppSettings["showDiagnostics"];
                if (val == null)
                    return false;
                return Convert.ToBoolean(val);
            }
        }


        public static bool EnableGPUAcceleration
        {
            get
            {
                var val = ConfigurationManager.AppSettings["enableGPUAcceleration"];
                if (val == null)
                    return true;
                else
                    return Convert.ToBoolean(val);
            }
        }

        public static string ActivationServer
        {
            get
            {
                // A missing setting falls back to a built-in host path.
                return ConfigurationManager.AppSettings["activationServer"] ?? @"www.zalrevel.com/certificate";
            }
        }

        public static bool Beta
        {
            get
            {
                var val = ConfigurationManager.AppSettings["beta"];
                if (val == null)
                    return false;
                return Convert.ToBoolean(val);

            }
        }

        public static string EnableLog
        {
            get
            {
                // Unlike logLevel, an empty setting is returned as is; only a missing key becomes
                // "None".
                return ConfigurationManager.AppSettings["enableLog"] ?? "None";

            }
        }

        public static bool IsSMTPSet
        {
            get
            {
                // Resolves an IUnitOfWork from the Bootstrapper container on every read; true only
                // when the first ServerConfig row has a non-empty SmtpServer.
                var unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
                var val = unitOfWork.ServerConfig.Get().FirstOrDefault();
                if (val == null)
                    return false;
                return !String.IsNullOrEmpty(val.SmtpServer);

            }
        }

        public static string ServerName
        {
            get 
            {
                // Reads ServerName from the first ServerConfig row through a freshly resolved
                // IUnitOfWork.
                var unitOfWork = Bootstrapper.Container.Resolve<IUnitOfWork>();
                var val = unitOfWork.ServerConfig.Get().FirstOrDefault();
                return val.ServerName;
            }
        }
    }
}
