/*
 * Appends timestamped lines, each tagged INFO or ERROR, to a log file named after the running
 * program under the local application data folder. The path is worked out on every write, and the
 * folder is created before each append if it is missing. The lock keeps writes from this process's
 * threads from interleaving; a failed write throws to the caller.
 */
using System;
using System.IO;

namespace ElteNoPublic.Tools
{
    /// <summary>
    /// The program's log: one line a message, with its time, in the local application data folder
    /// (Zalrevel Medical\Logs\&lt;program&gt;.log).
    /// </summary>
    public static class Log
    {
        public static string FilePath
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zalrevel Medical", "Logs");
                return Path.Combine(folder, Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + ".log");
            }
        }

        public static void Info(string message)
        {
            Write("INFO", message);
        }

        public static void Info(string format, params object[] args)
        {
            Info(string.Format(format, args));
        }

        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        private static void Write(string level, string message)
        {
            string path = FilePath;
            lock (typeof(Log))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + message + Environment.NewLine);
            }
        }
    }
}
