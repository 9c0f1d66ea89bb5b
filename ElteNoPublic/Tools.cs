using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using Microsoft.Win32;

namespace ElteNoPublic.Tools
{
    /// <summary>The change notification of the view models and panes.</summary>
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void NotifyPropertyChanged<T>(Expression<Func<T>> property)
        {
            NotifyPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }

    /// <summary>Process and session helpers of the client programs.</summary>
    public static class Tools
    {
        private static Action onRestart;

        /// <summary>
        /// True when the program runs the simulator itself: the connection goes to this machine
        /// (the LOCAL or EMBEDDED connect), so the engine is shared with every other client here.
        /// Set by the start once it has connected.
        /// </summary>
        public static bool IsAutoLocalConnect { get; set; }

        /// <summary>Ends the local server program of that name (e.g. "SimViewer"), so that it can be started again.</summary>
        public static void TryKillLocalServer(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                try
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
                catch (Exception e)
                {
                    Log.Error("Could not end " + processName + ": " + e.Message);
                }
            }
        }

        /// <summary>Calls the action when Windows ends the user's session (log off, restart or shut down).</summary>
        public static void SetOnRestartDelegate(Action action)
        {
            if (onRestart == null)
                SystemEvents.SessionEnding += (s, e) => onRestart?.Invoke();
            onRestart = action;
        }
    }
}

namespace ElteNoPublic.Startup
{
    /// <summary>What a reconnect handler makes of a restored connection (both spellings the programs use).</summary>
    public enum ConnectionRestoredResult
    {
        SUCCESS,
        FAIL,
        TRY_AGAIN,
        Success = SUCCESS,
        EndSimulation = FAIL,
        TryAgain = TRY_AGAIN
    }

    /// <summary>A debriefing system: a session viewer server on the network, or the local one.</summary>
    public class Debriefing
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public Version Version { get; set; }
    }
}
