using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using CSharp.Library.Enums;

namespace CSharp.Library.Enums
{
    public enum LogFilter { SimulationManager, Debug, ApplicationSimulation, FilterMasterBonjour, LogFilter_3 }
}

namespace CSharp.Library.Log
{
    /// <summary>
    /// The part's trace log: lines appended to Trace_yyyyMMdd.log in the "logFilePath" folder. The "logLevel"
    /// setting chooses what is written: "None" (default) nothing, "Errors" exceptions, "All" traces too.
    /// </summary>
    public class Logger
    {
        private static readonly object Sync = new object();

        public static Logger Instance { get; } = new Logger();

        private static string Level => ConfigurationManager.AppSettings["logLevel"] ?? "None";

        public void LogTrace(LogFilter filter, string format, params object[] args)
        {
            if (Level == "All")
                Write(filter.ToString(), args == null || args.Length == 0 ? format : string.Format(format, args));
        }

        public void LogException(Exception exception, string message = null)
        {
            if (Level == "All" || Level == "Errors")
                Write("Exception", (message == null ? "" : message + ": ") + exception);
        }

        private static void Write(string filter, string text)
        {
            var folder = ConfigurationManager.AppSettings["logFilePath"];
            if (string.IsNullOrEmpty(folder)) { Trace.WriteLine(filter + ": " + text); return; }
            try
            {
                lock (Sync)
                {
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, "Trace_" + DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        DateTime.Now.ToString("HH:mm:ss.fff") + " [" + filter + "] " + text + Environment.NewLine);
                }
            }
            catch (IOException) { } // a log that cannot be written loses the line, not the request
            catch (UnauthorizedAccessException) { }
        }
    }
}
