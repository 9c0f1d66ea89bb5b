using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ElteNoPublic.Tools;
using NetClientLib;
using NetCommonLib;
using NetParamLibCS;

namespace ElteNoWPF.Manikin_PC_Status
{
    /// <summary>Tracks whether the simulator engine on the manikin's PC, and the link box and manikin, can be reached.</summary>
    public class Manikin_PC_StatusManager
    {
        public static Manikin_PC_StatusManager Instance { get; } = new Manikin_PC_StatusManager();

        public bool SimEngineConnected { get; private set; } = true;

        public bool LinkboxAndManikinConnected { get; private set; } = true;

        public void SimEngineLostConnection()
        {
            SimEngineConnected = false;
            StatusChanged?.Invoke();
            Log.Info("Lost connection with the simulator engine");
        }

        public void SimEngineReconnected()
        {
            SimEngineConnected = true;
            StatusChanged?.Invoke();
            Log.Info("Connection with the simulator engine restored");
        }

        public void LostConnectionWithLinkboxOrManikin()
        {
            LinkboxAndManikinConnected = false;
            StatusChanged?.Invoke();
            Log.Info("Lost connection with the link box or the manikin");
        }

        /// <summary>Starts following the status, as a session is ready: the link box and manikin count as connected again.</summary>
        public void TrackStatus()
        {
            LinkboxAndManikinConnected = true;
            StatusChanged?.Invoke();
        }

        /// <summary>The kinds of the clients connected to the simulator, as last asked.</summary>
        public IList<ClientType> Clients { get; private set; } = new List<ClientType>();

        /// <summary>Raised when a status changes, on the thread that saw it.</summary>
        public event Action StatusChanged;

        /// <summary>Follows the link box and manikin parameters, and asks the simulator for its clients every PollSeconds.</summary>
        public void SetupParameters()
        {
            foreach (string name in new[] { "MM linkboxConnected", "MM manikinConnected" })
            {
                var connected = (ParameterDocEventBool)ParameterMaker.sGet().createServerMirrorParameter("CL", name, ParameterType.SIMULATION, SendBehavior.SEND_AS_IS);
                connected.AddValueListener((s, e) =>
                {
                    if (connected.paramValue)
                        TrackStatus();
                    else
                        LostConnectionWithLinkboxOrManikin();
                });
            }
            StopClientInfoPoll();
            poll = new Timer(s => PollClients(), null, 0, PollSeconds * 1000);
        }

        public int PollSeconds { get; set; } = 10;

        private Timer poll;

        private void PollClients()
        {
            try
            {
                Clients = NetClientManager.sGet().getRegisteredClientInfos().Select(c => c.ClientType).ToList();
                StatusChanged?.Invoke();
            }
            catch (IOException e)
            {
                Log.Info("Client status not known: " + e.Message);
            }
        }

        /// <summary>Stops asking the simulator for its clients' status, as the program closes.</summary>
        public void StopClientInfoPoll()
        {
            poll?.Dispose();
            poll = null;
        }

        /// <summary>The status in words, for the status pane.</summary>
        public string Describe()
        {
            return "Simulator engine: " + (SimEngineConnected ? "connected" : "lost") + Environment.NewLine
                + "Link box and manikin: " + (LinkboxAndManikinConnected ? "connected" : "lost") + Environment.NewLine
                + "Clients: " + string.Join(", ", Clients);
        }
    }
}
