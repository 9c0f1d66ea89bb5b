// Stand-in for the link to the simulator: the server that drives the manikins, which is not rebuilt
// here. It opens a plain TCP connection to the simulator's port on the given host; with no simulator
// running, the connection is refused and Open throws, as a missing simulator does. Parameter values
// come over it as text lines "list/name=value".
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SimulatorLink
{
    public sealed class SimulatorConnection : IDisposable
    {
        /// <summary>The port the simulator listens on.</summary>
        public const int Port = 7080;

        private readonly TcpClient client;

        private SimulatorConnection(string host, TcpClient client)
        {
            Host = host;
            this.client = client;
        }

        public string Host { get; private set; }

        /// <summary>The address of the simulator at the other end.</summary>
        public string RemoteAddress { get { return ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString(); } }

        /// <summary>False once the simulator has closed the connection or it was closed here.</summary>
        public bool Connected
        {
            get
            {
                try
                {
                    return client.Connected && !(client.Client.Poll(0, SelectMode.SelectRead) && client.Client.Available == 0);
                }
                catch (ObjectDisposedException)
                {
                    return false;
                }
            }
        }

        /// <summary>Hands each parameter value the simulator sends to onValue(key, value), on a reader thread.</summary>
        public void StartReading(Action<string, string> onValue)
        {
            var reader = new StreamReader(client.GetStream());
            var thread = new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        int split = line.IndexOf('=');
                        if (split > 0)
                            onValue(line.Substring(0, split), line.Substring(split + 1));
                    }
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>Connects to the simulator on the host; throws SocketException when none answers.</summary>
        public static SimulatorConnection Open(string host)
        {
            var client = new TcpClient();
            try
            {
                client.Connect(host, Port);
            }
            catch
            {
                client.Close();
                throw;
            }
            return new SimulatorConnection(host, client);
        }

        public void Dispose()
        {
            client.Close();
        }
    }
}
