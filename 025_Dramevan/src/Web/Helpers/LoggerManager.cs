/*
 * Writes exceptions through ExceptionController when configuration allows it, then trims the log
 * directory. If all files under it, including subfolders, add up to more than 10 MB, the oldest
 * files by creation time are deleted until the excess is covered. Files three days old or younger
 * are never removed.
 */
using Dramevan.Web.Controllers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dramevan.Web.Helpers
{
    public static class LoggerManager
    {
        const long MAX_LOG_SIZE = 10485760; // 10MB Max
        const int NUMBER_OF_DAYS_TO_KEEP_LOGS = 3;

        public static void LogException(Exception exception)
        {
            // Logging happens when EnableLog is "All", or when it is "Errors" and the site runs as
            // a viewer.
            if ((SiteConfiguration.IsSimViewer && SiteConfiguration.EnableLog == "Errors")
                || SiteConfiguration.EnableLog == "All")
            {
                try
                {
                    var ec = new ExceptionController();
                    ec.LogServerSideError(exception);
                }
                catch { }

                CleanupFiles();
            }
        }

        private static void CleanupFiles()
        {
            string dir = SiteConfiguration.LogFilePath;
            var directory = new DirectoryInfo(dir);
            long totalSize = directory.EnumerateFiles("*.*", SearchOption.AllDirectories).Sum(file => file.Length);
            List<FileInfo> files = new List<FileInfo>();
            //if total log size is greater than max log size allowed
            //cleanup 
            if (totalSize > MAX_LOG_SIZE)
            {
                long overSize = totalSize - MAX_LOG_SIZE;
                long cleanUpSize = 0;
                foreach (FileInfo file in directory.EnumerateFiles("*.*", SearchOption.AllDirectories).OrderBy(file => file.CreationTime))
                {
                    // Days truncates, so a file 3 days and 23 hours old still counts as 3 and is
                    // kept. Because the files are sorted oldest first, the loop stops at the first
                    // file that is young enough to keep.
                    if ((DateTime.Now - file.CreationTime).Days <= NUMBER_OF_DAYS_TO_KEEP_LOGS)
                    {
                        break;
                    }
                    cleanUpSize += file.Length;
                    files.Add(file);
                    // For example, with a total of 12 MB the excess is 2 MB. Old files of 1.5 MB
                    // and 1 MB reach 2.5 MB, which exceeds 2 MB, so both are deleted and the loop
                    // stops.
                    if (cleanUpSize > overSize)
                    {
                        break;
                    }
                }
                for (int i = files.Count - 1; i > -1; i--)
                {
                    files[i].Delete();
                }
            }
        }
    }
}
