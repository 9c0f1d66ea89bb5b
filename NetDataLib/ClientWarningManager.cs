using System;
using ElteNoPublic.Tools;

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
    }
}
