using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElteNoPublic.Tools;
using NetCommonLib;
using NetRpcLib;
using SimulatorLink;
using TransferDirection = NetFileLib.Wcf.Client.FileTransferClient.TransferDirection;

namespace NetClientLib
{
    /// <summary>A connection of the client to a simulator.</summary>
    public interface INetClient
    {
        string getServerAddress();
    }

    /// <summary>
    /// Keeps the client's connection to the simulator, and the jobs (the mirrored parameters) that
    /// each new connection takes up.
    /// </summary>
    public class NetClientManager
    {
        private static readonly NetClientManager instance = new NetClientManager();

        private sealed class NetClient : INetClient
        {
            public SimulatorConnection Connection;

            public string getServerAddress()
            {
                return Connection.RemoteAddress;
            }
        }

        private NetClient client;
        private readonly List<string> jobs = new List<string>();
        private readonly List<string> activeJobs = new List<string>();
        private Action<TransferDirection, string, long, long> transferProgress;
        private Action<string> modifyWindowProperties;
        private Action<string> modifyWindowLayout;

        /// <summary>The simulator's technical alerts ("@technicalAlert" notices), on the reader thread.</summary>
        public event Action<string> TechnicalAlert;

        public static NetClientManager sGet()
        {
            return instance;
        }

        /// <summary>The current connection, or null when there is none.</summary>
        public INetClient Client
        {
            get { lock (this) return client != null && client.Connection.Connected ? client : null; }
        }

        /// <summary>Connects to the simulator on the host, replacing any connection; throws when none answers.</summary>
        public INetClient connect(string host)
        {
            SimulatorConnection connection = SimulatorConnection.Open(host);
            lock (this)
            {
                stopClient();
                client = new NetClient { Connection = connection };
                return client;
            }
        }

        /// <summary>Registers a job that every connection takes up (see addOldJobs).</summary>
        internal void addJob(string job)
        {
            lock (this)
            {
                if (!jobs.Contains(job))
                    jobs.Add(job);
            }
        }

        /// <summary>Hands the registered jobs to the current connection.</summary>
        public void addOldJobs()
        {
            lock (this)
            {
                activeJobs.Clear();
                if (client != null)
                    activeJobs.AddRange(jobs);
            }
        }

        /// <summary>Lets the simulator's values reach the mirrored parameters of the active jobs.</summary>
        public void startParameterUpdate()
        {
            lock (this)
            {
                if (client == null)
                    return;
                client.Connection.StartReading((key, value) =>
                {
                    try
                    {
                        if (key == "@windowProperties")
                            modifyWindowProperties?.Invoke(value);
                        else if (key == "@windowLayout")
                            modifyWindowLayout?.Invoke(value);
                        else if (key == "@technicalAlert")
                            TechnicalAlert?.Invoke(value);
                        bool active;
                        lock (this)
                            active = activeJobs.Contains(key);
                        if (active)
                            ParameterMaker.sGet().setValue(key, value);
                    }
                    catch (Exception e)
                    {
                        Log.Error("Simulator value " + key + "=" + value + ": " + e);
                    }
                });
            }
        }

        /// <summary>Closes the connection; the jobs stay registered for the next one.</summary>
        public void stopClient()
        {
            lock (this)
            {
                if (client != null)
                    client.Connection.Dispose();
                client = null;
                activeJobs.Clear();
            }
        }

        /// <summary>Closes the connection and forgets the jobs, as the program ends.</summary>
        public void terminateClient()
        {
            lock (this)
            {
                stopClient();
                jobs.Clear();
            }
        }
    
        private SimulatorConnection Connection
        {
            get
            {
                lock (this)
                {
                    if (client == null)
                        throw new IOException("Not connected to the simulator");
                    return client.Connection;
                }
            }
        }

        /// <summary>Sends a written parameter value, or (null) a triggered event, when connected; otherwise it stays here.</summary>
        internal void sendParameter(string key, string text)
        {
            SimulatorConnection connection;
            lock (this)
                connection = client != null ? client.Connection : null;
            if (connection == null)
                return;
            try
            {
                connection.Send(text == null ? key : key + "=" + text);
            }
            catch (IOException e)
            {
                Log.Error("Sending " + key + ": " + e.Message);
            }
        }

        private void notice(string command, params object[] arguments)
        {
            Connection.Send("@" + command + "=" + string.Join("|", arguments));
        }

        private string request(string command, params object[] arguments)
        {
            return Connection.Request(command, string.Join("|", arguments));
        }

        /// <summary>True while the connection to the simulator holds.</summary>
        public bool isServerConnectionOk()
        {
            return Client != null;
        }

        public void eventOccurred(EventValue eventValue)
        {
            notice("eventOccurred", eventValue.eventId);
        }

        /// <summary>Sends the event that ticks the node with that key of the event list.</summary>
        public void eventChecked(int key, EventValue eventValue)
        {
            notice("eventChecked", key, eventValue.eventId);
        }

        public void drugEventOccurred(UnifiedDrugAdministration drug)
        {
            notice("drugEventOccurred", drug.drugEvent, drug.route, drug.isoDose, drug.doseAndUnitAsRegistered, drug.capTotalSeconds);
        }

        public void drugEventChecked(int key, UnifiedDrugAdministration drug)
        {
            notice("drugEventChecked", key, drug.drugEvent, drug.route, drug.isoDose, drug.doseAndUnitAsRegistered, drug.capTotalSeconds);
        }

        /// <summary>Sends a value event: the id and the value the instructor gave.</summary>
        public void valueEventOccurred(string eventId, string value)
        {
            notice("valueEventOccurred", eventId, value);
        }

        /// <summary>Adds the instructor's comment, with its correctness, to the session log.</summary>
        public void addComment(string comment, string correctness)
        {
            notice("comment", correctness, comment.Replace("\r", " ").Replace("\n", " "));
        }

        /// <summary>Uploads the local file to the path in the simulator's session folder, and returns when it is stored.</summary>
        public void uploadFile(string local, string remote)
        {
            request("uploadFile", remote, Convert.ToBase64String(File.ReadAllBytes(local)));
        }

        /// <summary>Marks this moment of the session's recording.</summary>
        public void registerSessionBookmark()
        {
            notice("sessionBookmark");
        }

        /// <summary>Lets the simulator send on what it held back while no debriefing system was set.</summary>
        public void processBufferedData()
        {
            notice("processBufferedData");
        }

        public void ReleaseDebriefingSystem(string sessionId)
        {
            notice("releaseDebriefingSystem", sessionId);
        }

        /// <summary>Makes the machine the session's debriefing system; true when the simulator takes it.</summary>
        public bool SetDebriefingSystem(string machine, bool remote)
        {
            try
            {
                return request("setDebriefingSystem", machine, remote) == "true";
            }
            catch (IOException e)
            {
                Log.Error("SetDebriefingSystem " + machine + ": " + e.Message);
                return false;
            }
        }

        /// <summary>Downloads the file (a path in the simulator's session folder) to the local path, and returns when it is written.</summary>
        public void downloadFileAndWait(string remote, string local)
        {
            byte[] data = Convert.FromBase64String(request("downloadFile", remote));
            File.WriteAllBytes(local, data);
            transferProgress?.Invoke(TransferDirection.DOWNLOAD, remote, data.Length, data.Length);
        }

        public bool isBleedingSession()
        {
            return request("isBleedingSession") == "true";
        }

        /// <summary>The clients connected to the simulator, by kind (the simulator names them with ';' between).</summary>
        public IEnumerable<ClientInfo> getRegisteredClientInfos()
        {
            return request("registeredClients").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => { ClientType type; return new ClientInfo { ClientType = Enum.TryParse(t, out type) ? type : ClientType.OTHER }; }).ToList();
        }

        public ExecutionMode getExecutionMode()
        {
            ExecutionMode mode;
            return Enum.TryParse(request("executionMode"), out mode) ? mode : ExecutionMode.NORMAL;
        }

        /// <summary>Asks the simulator (a request of the link) and returns its answer.</summary>
        public string callServer(string command, string argument)
        {
            return request(command, argument);
        }

        public void SetTransferProgressCallback(Action<TransferDirection, string, long, long> callback)
        {
            transferProgress = callback;
        }

        /// <summary>The simulator's notice to change the panes' properties ("@windowProperties").</summary>
        public void SetModifyWindowPropertiesCallback(Action<string> callback)
        {
            modifyWindowProperties = callback;
        }

        /// <summary>The simulator's notice to change the window layout ("@windowLayout").</summary>
        public void SetModifyWindowLayoutCallback(Action<string> callback)
        {
            modifyWindowLayout = callback;
        }
    }
}
