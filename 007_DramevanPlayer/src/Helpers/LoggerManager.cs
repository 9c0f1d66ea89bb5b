/*
 * Appends formatted log entries to SLLogfile.log in the site-scoped isolated store, gated by
 * App.EnableLog: Log writes only when it is "All", and LogException writes when it is "Errors" or
 * "All". Both walk the stack into the shared CallingClassName field before calling Format, which
 * reads it to add a class label. Any failure while logging is swallowed so the caller carries on.
 */
using System;
using System.Text;
using System.IO.IsolatedStorage;
using System.IO;
using System.Windows;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace DramevanPlayer.Helpers
{
    public static class LoggerManager
    {
        static string LogFileName = "SLLogfile.log";
        static string Delimiter = Environment.NewLine;
        /// <summary>
        /// Set by Log and LogException just before they call Format, and read inside Format; a
        /// direct call to Format uses whatever value was set last.
        /// </summary>
        private static string CallingClassName;

        public static void Log(string value)
        {
            // Both short overloads log at level "INFO".
            LoggerManager.Log(value, "INFO", null);
        }

        public static void Log(string value, Dictionary<string, string> extraValues)
        {
            LoggerManager.Log(value, "INFO", extraValues);
        }

        /// <summary>
        /// logType is free text placed in the second column; the entry is written only when
        /// App.EnableLog is exactly "All".
        /// </summary>
        public static void Log(string value, string logType, Dictionary<string, string> extraValues)
        {
            if (App.EnableLog == "All")
            {
                IsolatedStorageFile isf = null;
                string formatedValue = string.Empty;
                try
                {
                    CallingClassName = GetCallingClassName();
                    formatedValue = Format(value, logType, extraValues);
                    isf = (IsolatedStorageFile)IsolatedStorageFile.GetUserStoreForSite();
                    // FileMode.Append creates the log file if it does not exist yet and otherwise
                    // adds to its end.
                    using (IsolatedStorageFileStream isfs = new IsolatedStorageFileStream(LogFileName, FileMode.Append, isf))
                    {
                        using (StreamWriter sw = new StreamWriter(isfs))
                        {
                            sw.WriteLine(formatedValue);
                        }
                    }
                }
                catch (Exception)
                {
                    // Even if the log fails keep ticking.
                }
                finally
                {
                    // The store is disposed in finally, so it is released even when formatting or
                    // writing throws.
                    if (isf != null)
                    {
                        isf.Dispose();
                    }
                }
            }
        }

        public static void LogException(Exception e)
        {
            if (App.EnableLog == "Errors" || App.EnableLog == "All")
            {
                IsolatedStorageFile isf = null;
                string formatedValue = string.Empty;
                // Records the exception type and stack trace, plus type, message and stack for up
                // to two levels of inner exception; deeper levels are not recorded.
                Dictionary<string, string> extraValues = new Dictionary<string, string>();
                try
                {
                    CallingClassName = GetCallingClassName();
                    extraValues.Add("ErrorType", e.GetType().ToString());
                    extraValues.Add("StackTrace", e.StackTrace);
                    if (e.InnerException != null)
                    {
                        extraValues.Add("InnerException.ErrorType", e.InnerException.GetType().ToString());
                        extraValues.Add("InnerException.Message", e.InnerException.Message);
                        extraValues.Add("InnerException.StackTrace", e.InnerException.StackTrace);
                        if (e.InnerException.InnerException != null)
                        {
                            extraValues.Add("InnerException.InnerException.ErrorType", e.InnerException.InnerException.GetType().ToString());
                            extraValues.Add("InnerException.InnerException.Message", e.InnerException.InnerException.Message);
                            extraValues.Add("InnerException.InnerException.StackTrace", e.InnerException.InnerException.StackTrace);
                        }
                    }
                    // The exception message becomes the main value of the entry, with the details
                    // above on separate lines.
                    formatedValue = Format(e.Message, "ERROR", extraValues);
                    isf = (IsolatedStorageFile)IsolatedStorageFile.GetUserStoreForSite();
                    using (IsolatedStorageFileStream isfs = new IsolatedStorageFileStream(LogFileName, FileMode.Append, isf))
                    {
                        using (StreamWriter sw = new StreamWriter(isfs))
                        {
                            sw.WriteLine(formatedValue);
                        }
                    }
                }
                catch (Exception)
                {
                    // Even if the log fails keep ticking.
                }
                finally
                {
                    if (isf != null)
                    {
                        isf.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Produces "[timestamp]    TYPE    Class: 'Name'    value    " followed by one "Key:
        /// Value" line per extra value, each preceded by Delimiter. Example: value "Started", type
        /// "INFO", no class name and no extras give "[timestamp]    INFO    Started    ".
        /// </summary>
        public static string Format(string value, string logType, Dictionary<string, string> extraValues)
        {
            StringBuilder sb = new StringBuilder(512);
            // Restores the newline delimiter if the field has been emptied.
            if (string.IsNullOrEmpty(Delimiter))
            {
                Delimiter = Environment.NewLine;
            }
            // hh is the 12-hour clock, and the milliseconds follow a colon.
            sb.Append("[" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss:fff") + "]    ");
            sb.Append(logType + "    ");
            // The class label is left out when the stack walk found nothing.
            if(!string.IsNullOrEmpty(CallingClassName))
            {
                sb.Append("Class: '" + CallingClassName + "'    ");
            }
            sb.Append(value + "    ");
            if (extraValues != null)
            {
                foreach (KeyValuePair<string, string> keyValuePair in extraValues)
                {
                    sb.Append(Delimiter + keyValuePair.Key + ": " + keyValuePair.Value);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Walks stack frames upward from frame 0, which is this method itself, and returns the
        /// full name of the declaring type of the first method that belongs to a different assembly
        /// than this one. It returns an empty string when the walk runs off the top of the stack,
        /// where GetMethod returns null, or when any frame access throws.
        /// </summary>
        public static String GetCallingClassName()
        {
            int frame_index = 0;
            string className = string.Empty;
            string assemblyFullName = Assembly.GetExecutingAssembly().FullName;
            try
            {
                StackFrame frame = new StackFrame(frame_index);
                while (frame.GetMethod() != null)
                {
                    if (frame.GetMethod().DeclaringType.Assembly.FullName != assemblyFullName)
                    {
                        className = frame.GetMethod().DeclaringType.FullName;
                        break;
                    }
                    frame_index++;
                    frame = new StackFrame(frame_index);
                }
            }
            catch
            {
            }
            return className;
        }

        /// <summary>
        /// Writes contents through a path-based StreamWriter, which overwrites the file named
        /// LogFileName, and shows the exception message in a message box if that fails.
        /// </summary>
        static void SaveToFile(string contents)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(LogFileName))
            	{
                    sw.Write(contents);
                    sw.Close();
            	}
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message);    
            }
        }

    }
}
