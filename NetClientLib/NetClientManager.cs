using System;
using System.Collections.Generic;
using SimulatorLink;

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
                    bool active;
                    lock (this)
                        active = activeJobs.Contains(key);
                    if (active)
                        ParameterMaker.sGet().setValue(key, value);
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
    }
}
