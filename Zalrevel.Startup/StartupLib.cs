using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using ElteNoPublic.Startup;
using ElteNoPublic.Tools;
using NetClientLib;
using NetParamLibCS;

namespace Zalrevel.Startup
{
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
        private static Debriefing debriefingSystem;

        /// <summary>The session configuration chosen on the simulator: "scenario:&lt;name&gt;", "patientcase:&lt;name&gt;" or "manual".</summary>
        public static string Configuration { get; private set; }

        /// <summary>True when the chosen configuration is a patient case.</summary>
        public static bool IsPatientCaseMode
        {
            get { return Configuration != null && Configuration.StartsWith(SessionConfiguration.PatientCase); }
        }

        /// <summary>True once a session has been chosen and not yet taken to debriefing.</summary>
        public static bool IsSessionChanged { get; private set; }

        /// <summary>True when the session goes to a debriefing system.</summary>
        public static bool DebriefingEnabled
        {
            get { return debriefingSystem != null; }
        }

        /// <summary>True when the debriefing system is this machine's own.</summary>
        public static bool IsLocalDebriefing
        {
            get { return debriefingSystem != null && string.Equals(debriefingSystem.Name, Environment.MachineName, StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>When set, closing the configuration choice only closes it; otherwise it ends the start.</summary>
        public static bool CloseMeansCloseDialog { get; set; }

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
        /// Connects to the simulator (the auto-connect host, else this machine) and runs the
        /// after-startup delegate. False when no simulator answers or the delegate fails. After a
        /// debriefing the session is no longer a changed one; a debriefing the instructor skipped
        /// (ignoredDebrief) is logged.
        /// </summary>
        public static bool Startup(bool isAfterDebriefing, bool ignoredDebrief)
        {
            if (isAfterDebriefing)
                IsSessionChanged = false;
            if (ignoredDebrief)
                Log.Info("A new session is started without going to debriefing");
            connectionHost = GetAutoConnectHost() ?? DefaultHost;
            try
            {
                NetClientManager.sGet().connect(connectionHost);
            }
            catch (Exception e)
            {
                Log.Error("Failed connecting to Manikin: " + connectionHost + ": " + e.Message);
                return false;
            }
            ElteNoPublic.Tools.Tools.IsAutoLocalConnect = connectionHost == DefaultHost || string.Equals(connectionHost, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
            return afterStartup == null || afterStartup();
        }

        /// <summary>Ends the start begun by Startup: a later close of the configuration choice ends the start again.</summary>
        public static void ClearOngoing()
        {
            CloseMeansCloseDialog = false;
            Log.Info("Start of " + AppName + " complete");
        }

        /// <summary>Forgets the reconnect delegates, as a new main window sets its own.</summary>
        public static void ClearReconnect()
        {
            connectionLost = null;
            connectionRestored = null;
        }

        /// <summary>The start arguments that connect another client program (the patient monitor) to the same simulator.</summary>
        public static string GetConnectionArguments()
        {
            return "Connect:" + GetConnectionHostName();
        }

        /// <summary>
        /// The choice of the session on the simulator: a scenario, a patient case or manual mode. The
        /// simulator's current configuration is offered first. True when a configuration is chosen
        /// and the simulator takes it.
        /// </summary>
        public static bool SelectConfiguration()
        {
            string current;
            try
            {
                current = NetClientManager.sGet().callServer("configuration", "");
            }
            catch (IOException e)
            {
                Log.Error("Reading the session configuration: " + e.Message);
                return false;
            }
            string chosen = SessionConfiguration.Choose(current, CloseMeansCloseDialog);
            if (chosen == null)
            {
                Log.Info("No session configuration chosen");
                return false;
            }
            try
            {
                if (chosen != current && NetClientManager.sGet().callServer("configure", chosen) != "true")
                {
                    Log.Error("The simulator did not take the configuration " + chosen);
                    return false;
                }
            }
            catch (IOException e)
            {
                Log.Error("Configuring " + chosen + ": " + e.Message);
                return false;
            }
            Configuration = chosen;
            IsSessionChanged = true;
            Log.Info("Session configuration: " + chosen);
            return true;
        }

        /// <summary>The choice of the session again, as a new session starts without a new connection.</summary>
        public static bool ReselectExecutionMode()
        {
            return SelectConfiguration();
        }

        public static Debriefing GetDebriefingSystem()
        {
            return debriefingSystem;
        }

        public static void SelectDebriefSystem(Debriefing debriefing)
        {
            debriefingSystem = debriefing;
            Log.Info("Debriefing system: " + (debriefing != null ? debriefing.Name + " " + debriefing.Address : "none"));
        }

        /// <summary>Forgets the debriefing system, which is no longer there; the session goes on without one until another is selected.</summary>
        public static void ReselectDebriefingSystem()
        {
            SelectDebriefSystem(null);
        }

        /// <summary>Runs the callback when the program ends, also when another copy of it makes it end.</summary>
        public static void SetCleanupOnKillCallback(Action callback)
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => callback();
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
