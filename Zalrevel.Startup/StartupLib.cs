using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using ElteNoPublic.Tools;
using NetClientLib;
using NetParamLibCS;

namespace Zalrevel.Startup
{
    /// <summary>What a reconnect handler makes of a restored connection.</summary>
    public enum ConnectionRestoredResult
    {
        SUCCESS,
        FAIL,
        TRY_AGAIN
    }

    /// <summary>
    /// The start of a client program: one copy at a time, the connection to the simulator (the
    /// auto-connect host, else this machine), the callbacks run once it is made, and the check
    /// that reconnects when it is lost.
    /// </summary>
    public static class StartupLib
    {
        /// <summary>The simulator host used when no auto-connect host is set: this machine.</summary>
        public const string DefaultHost = "localhost";

        private const string AutoConnectValue = "AutoConnect";
        private const int ConnectionCheckPeriod = 1000;

        private static readonly List<Action<INetClient>> connectionEstablished = new List<Action<INetClient>>();
        private static readonly List<Action> parameterInitialisers = new List<Action>();
        private static Func<bool> afterStartup;
        private static Action connectionLost;
        private static Func<ConnectionRestoredResult> connectionRestored;
        private static Timer connectionCheck;
        private static bool reconnecting;
        private static string connectionHost;

        public static string AppName { get; private set; }

        /// <summary>The simulator's execution mode, as UpdateExecutionMode last read it.</summary>
        public static string ExecutionMode { get; private set; }

        private static string ProgramKey
        {
            get
            {
                Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
                return @"HKEY_CURRENT_USER\Software\Zalrevel Medical\" + program.GetName().Name;
            }
        }

        /// <summary>Stops the copy of this program that is already running, so that this one takes over.</summary>
        public static void KillIfAlreadyRunning()
        {
            Process current = Process.GetCurrentProcess();
            string lockFile = Path.Combine(Path.GetTempPath(), AppDomain.CurrentDomain.FriendlyName + ".pid");
            int id;
            if (File.Exists(lockFile) && int.TryParse(File.ReadAllText(lockFile), out id) && id != current.Id)
            {
                try
                {
                    Process running = Process.GetProcessById(id);
                    // A process that started after the lock file was written only reuses the number.
                    if (running.ProcessName == current.ProcessName && running.StartTime <= File.GetLastWriteTime(lockFile))
                    {
                        running.Kill();
                        running.WaitForExit(5000);
                    }
                }
                catch (ArgumentException)
                {
                    // That copy has ended.
                }
            }
            File.WriteAllText(lockFile, current.Id.ToString());
        }

        /// <summary>Drops the corrupt user configuration file, so that the settings start again from their defaults.</summary>
        public static void HandleConfigurationErrorsException(ConfigurationErrorsException e)
        {
            string file = e.Filename ?? (e.InnerException as ConfigurationErrorsException)?.Filename;
            Log.Error("Corrupt configuration " + file + ": " + e.Message);
            if (file != null && File.Exists(file))
                File.Delete(file);
        }

        /// <summary>Sets the host to connect to at start ("Connect:&lt;host&gt;"); it is kept for later starts.</summary>
        public static void ChangeAutoConnectArgs(string host)
        {
            Registry.SetValue(ProgramKey, AutoConnectValue, host);
        }

        public static void ClearAutoConnect()
        {
            Registry.SetValue(ProgramKey, AutoConnectValue, "");
        }

        /// <summary>The host kept for connecting at start, or null.</summary>
        private static string GetAutoConnectHost()
        {
            string host = Registry.GetValue(ProgramKey, AutoConnectValue, null) as string;
            return string.IsNullOrEmpty(host) ? null : host;
        }

        public static void Initialize(string appName)
        {
            AppName = appName;
            Log.Info("Starting " + appName);
        }

        public static void AddConnectionEstablished(Action<INetClient> callback)
        {
            connectionEstablished.Add(callback);
        }

        public static void AddParameterInitialiser(Action initialiser)
        {
            parameterInitialisers.Add(initialiser);
        }

        public static void SetAfterStartupDelegate(Func<bool> callback)
        {
            afterStartup = callback;
        }

        /// <summary>
        /// Connects to the simulator and runs the after-startup delegate. False when no simulator
        /// answers or the delegate fails. Silent mode only logs; forceConnect ignores the
        /// auto-connect host and connects to this machine.
        /// </summary>
        public static bool Startup(bool silentMode, bool forceConnectEnabled)
        {
            connectionHost = forceConnectEnabled ? DefaultHost : GetAutoConnectHost() ?? DefaultHost;
            try
            {
                NetClientManager.sGet().connect(connectionHost);
            }
            catch (Exception e)
            {
                Log.Error((silentMode ? "" : "Failed connecting to Manikin: ") + connectionHost + ": " + e.Message);
                return false;
            }
            return afterStartup == null || afterStartup();
        }

        /// <summary>The host name the program connects to, as it was given.</summary>
        public static string GetConnectionHostName()
        {
            return connectionHost ?? GetAutoConnectHost() ?? DefaultHost;
        }

        public static void ConnectionEstablishedInvoke()
        {
            INetClient client = NetClientManager.sGet().Client;
            foreach (Action<INetClient> callback in connectionEstablished)
                callback(client);
        }

        public static void ParameterInitialiseInvoke()
        {
            foreach (Action initialiser in parameterInitialisers)
                initialiser();
        }

        public static void SetReconnectDelegates(Action lost, Func<ConnectionRestoredResult> restored)
        {
            connectionLost = lost;
            connectionRestored = restored;
        }

        public static void StartParameterUpdate()
        {
            NetClientManager.sGet().startParameterUpdate();
        }

        /// <summary>Reads the simulator's execution mode from its session parameter.</summary>
        public static void UpdateExecutionMode()
        {
            ParameterDocValue<string> mode = (ParameterDocValue<string>)ParameterMaker.sGet().createServerMirrorParameter("Session", "ExecutionMode", ParameterType.SIMULATION, SendBehavior.SEND_AS_IS);
            ExecutionMode = mode.paramValue;
        }

        /// <summary>Checks the connection each second; a lost one is reported and then tried again until the program accepts it.</summary>
        public static void StartConnectionCheck()
        {
            lock (connectionEstablished)
            {
                reconnecting = false;
                if (connectionCheck == null)
                    connectionCheck = new Timer(CheckConnection, null, ConnectionCheckPeriod, ConnectionCheckPeriod);
            }
        }

        public static void StopConnectionCheck()
        {
            lock (connectionEstablished)
            {
                if (connectionCheck != null)
                    connectionCheck.Dispose();
                connectionCheck = null;
            }
        }

        private static void CheckConnection(object state)
        {
            if (!Monitor.TryEnter(connectionEstablished))
                return;
            try
            {
                if (connectionCheck == null)
                    return;
                if (!reconnecting)
                {
                    if (NetClientManager.sGet().Client != null)
                        return;
                    reconnecting = true;
                    Log.Info("Connection to " + connectionHost + " lost");
                    if (connectionLost != null)
                        connectionLost();
                }
                try
                {
                    NetClientManager.sGet().connect(connectionHost);
                }
                catch (Exception)
                {
                    return;
                }
                ConnectionRestoredResult result = connectionRestored != null ? connectionRestored() : ConnectionRestoredResult.SUCCESS;
                if (result == ConnectionRestoredResult.SUCCESS)
                {
                    reconnecting = false;
                    return;
                }
                NetClientManager.sGet().stopClient();
                if (result == ConnectionRestoredResult.FAIL)
                    StopConnectionCheck();
            }
            finally
            {
                Monitor.Exit(connectionEstablished);
            }
        }
    }
}
