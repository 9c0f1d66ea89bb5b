// Stand-in for VsComLibPort, the client library of the LinkBox bridge, whose wire protocol is not
// here. It opens a plain TCP connection to the given address and port and speaks text lines:
// the server sends "ready" when the bridge is ready and "name=value" for each parameter value; the
// client sends "<parameter> <value>" for each value it sets (a committed composite value is its
// "name=value" pairs joined by ';'). A real LinkBox does not understand it; a fake one in a test does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace VsComLibPort
{
    public enum NetworkClientTypes { NetworkClient_VSN }

    public class CommErrorParameterEventArgs : EventArgs
    {
        public string header;
        public string message;
    }

    public class NewBridgeParameterEventArgs : EventArgs
    {
        public string name;
        public string value;
    }

    public class NetworkBase
    {
        public delegate void CommErrorExceptionHandler(object sender, CommErrorParameterEventArgs e);

        public event CommErrorExceptionHandler CommErrorException;

        protected void OnCommError(string header, string message)
        {
            CommErrorException?.Invoke(this, new CommErrorParameterEventArgs { header = header, message = message });
        }
    }

    public class NetworkClient : NetworkBase
    {
        public delegate void ConnectedToServerHandler(object sender, EventArgs e);
        public delegate void BridgeVS2ParameterChangedHandler(object sender, NewBridgeParameterEventArgs e);
        public delegate void BridgeReadyHandler(object sender, EventArgs e);

        private TcpClient client;
        private StreamWriter writer;
        private BridgeReadyHandler bridgeReady;
        private bool ready;

        public event ConnectedToServerHandler ConnectedToServer;
        public event BridgeVS2ParameterChangedHandler BridgeVS2ParameterChanged;

        /// <summary>A handler added after the bridge became ready is called at once: the callers subscribe after connecting.</summary>
        public event BridgeReadyHandler BridgeReady
        {
            add { lock (this) { bridgeReady += value; if (!ready) return; } value(this, EventArgs.Empty); }
            remove { lock (this) bridgeReady -= value; }
        }

        public void initialize(string name, int port, NetworkClientTypes type, ParameterControllerList controllers, bool useEncryption, int pollInterval)
        {
        }

        public bool ConnectToServer(string ip, int port)
        {
            CloseConnection();
            try
            {
                var tcp = new TcpClient();
                tcp.Connect(ip, port);
                client = tcp;
                writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
                new Thread(() => Read(tcp)) { IsBackground = true, Name = "VsComLibPort" }.Start();
                return true;
            }
            catch (Exception e)
            {
                OnCommError("Connect", e.Message);
                return false;
            }
        }

        public void CloseConnection()
        {
            lock (this)
            {
                ready = false;
                client?.Close();
                client = null;
                writer = null;
            }
        }

        internal void Send(string parameter, string value)
        {
            lock (this)
            {
                if (writer == null) throw new InvalidOperationException("Not connected to the bridge.");
                writer.WriteLine(parameter + " " + value);
            }
        }

        private void Read(TcpClient tcp)
        {
            try
            {
                var reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
                ConnectedToServer?.Invoke(this, EventArgs.Empty);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        BridgeVS2ParameterChanged?.Invoke(this, new NewBridgeParameterEventArgs { name = line.Substring(0, eq), value = line.Substring(eq + 1) });
                    }
                    else if (line == "ready")
                    {
                        BridgeReadyHandler handlers;
                        lock (this) { ready = true; handlers = bridgeReady; }
                        handlers?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception e)
            {
                if (client == tcp) OnCommError("Receive", e.Message);
            }
        }
    }

    public class ParameterControllerList
    {
        private readonly Dictionary<NetworkClient, BridgingController> controllers = new Dictionary<NetworkClient, BridgingController>();

        public BridgingController getBridgeController(NetworkClient client)
        {
            lock (controllers)
            {
                BridgingController controller;
                if (!controllers.TryGetValue(client, out controller))
                    controllers[client] = controller = new BridgingController(client);
                return controller;
            }
        }
    }

    public class BridgingController
    {
        private readonly NetworkClient client;

        internal BridgingController(NetworkClient client)
        {
            this.client = client;
        }

        public Parameter getParameterReference(string name)
        {
            return new Parameter(client, name);
        }
    }

    public class Parameter
    {
        private readonly NetworkClient client;
        private readonly string name;
        private readonly List<string> composite = new List<string>();

        internal Parameter(NetworkClient client, string name)
        {
            this.client = client;
            this.name = name;
        }

        public void clearCompositeValues()
        {
            composite.Clear();
        }

        public void setCompositeValue(string key, string value)
        {
            composite.Add(key + "=" + value);
        }

        public void commitCompositeValues()
        {
            client.Send(name, string.Join(";", composite));
        }

        public void setValue(string value, bool notify)
        {
            client.Send(name, value);
        }
    }
}
