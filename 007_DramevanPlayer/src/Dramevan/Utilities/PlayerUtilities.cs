using System;
using System.Collections.Generic;
using System.Linq;

namespace Dramevan.Utilities
{
    /// <summary>The query of a player address: key/value pairs, and comma-separated file lists.</summary>
    public class Parameters
    {
        public Parameters(Uri uri)
        {
            KeyValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq < 0) KeyValues[pair] = "";
                else KeyValues[pair.Substring(0, eq)] = pair.Substring(eq + 1);
            }
        }

        public Dictionary<string, string> KeyValues { get; }

        /// <summary>The file ids of a parameter ("3,7,12"), or none when it is missing or empty.</summary>
        public string[] Files(string key)
        {
            string value;
            return KeyValues.TryGetValue(key, out value) ? value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
        }
    }

    public static class Helper
    {
        /// <summary>count consecutive page numbers from first.</summary>
        public static int[] CreatePageRange(int first, int count) { return Enumerable.Range(first, Math.Max(0, count)).ToArray(); }

        /// <summary>The pages as the server reads them: comma separated.</summary>
        public static string PageRange(int[] pages) { return string.Join(",", pages); }
    }

    /// <summary>Stream ids of a recording's segments: ids above File are the recorded media streams.</summary>
    public enum PlaybackStreams { Index = 0, File = 1 }

    /// <summary>An exception raised on a background operation and carried to the caller that ends it.</summary>
    public class AsyncException : Exception
    {
        public AsyncException(Exception inner) : base(inner.Message, inner) { }

        /// <summary>The first exception that is not an AsyncException wrapper.</summary>
        public static Exception GetOriginal(Exception exception)
        {
            while (exception is AsyncException && exception.InnerException != null) exception = exception.InnerException;
            return exception;
        }
    }

    public static class ApplicationExtensions
    {
        extension(Application)
        {
            /// <summary>An exception that was expected and dropped (a closed stream, an aborted request): traced only.</summary>
            public static void IgnoredException(Exception exception)
            {
                System.Diagnostics.Trace.WriteLine("Ignored: " + exception.Message);
            }
        }
    }
}
