using System;
using System.Collections.Generic;
using System.Linq;
using ElteNoPublic.Tools;
using NetCommonLib.ExceptionData;

namespace NetDataLib
{
    /// <summary>Writes the client's exceptions, traces, errors and other data to the local log.</summary>
    public class ClientWarningManager
    {
        private static readonly ClientWarningManager instance = new ClientWarningManager();

        public static ClientWarningManager get()
        {
            return instance;
        }

        public void addDataToLocalLog(string data)
        {
            Log.Info(data);
        }

        public void reportTrace(string message)
        {
            Log.Info("Trace: " + message);
        }

        public void reportError(string message)
        {
            Log.Error(message);
        }

        public void reportException(Exception exception, string message)
        {
            Log.Error(message + ": " + exception);
        }

        public void reportException(Exception exception)
        {
            Log.Error(exception.ToString());
        }

        /// <summary>Writes a usage event with its properties and measures to the local log.</summary>
        public void trackEvent(string name, Dictionary<string, string> properties, Dictionary<string, double> metrics, prio_enum priority)
        {
            IEnumerable<string> values = (properties ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value)
                .Concat((metrics ?? new Dictionary<string, double>()).Select(m => m.Key + "=" + m.Value));
            Log.Info("Event " + priority + " " + name + ": " + string.Join("; ", values));
        }

        /// <summary>Raised for each technical alert, on the thread that reported it.</summary>
        public event EventHandler<WarningEventArgs> WarningRaised;

        /// <summary>A technical alert (e.g. from the simulator): logged, then handed to the alert windows.</summary>
        public void reportWarning(string message)
        {
            Log.Info("Technical alert: " + message);
            WarningRaised?.Invoke(this, new WarningEventArgs(message));
        }

        /// <summary>A technical alert: its text and when it came.</summary>
        public class WarningEventArgs : EventArgs
        {
            public WarningEventArgs(string message)
            {
                Message = message;
                Time = DateTime.Now;
            }

            public string Message { get; private set; }
            public DateTime Time { get; private set; }
        }
    }
}
