// Stand-in for the link to the simulator: the server that drives the manikins, which is not rebuilt
// here. It opens a plain TCP connection to the simulator's port on the given host; with no simulator
// running, the connection is refused and Open throws, as a missing simulator does. The link carries
// text lines, both ways:
//   list/name=value     a parameter value (from the simulator, or written by the client)
//   list/name           an event of that parameter (raised by the simulator, or triggered by the client)
//   @command=argument   a notice (from the simulator to the client, or the other way)
//   ?command argument   a request of the client; the simulator answers each in turn with
//                       "?command reply" ("?command !message" when it fails).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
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

        /// <summary>How long a request waits for its answer.</summary>
        public static int RequestTimeout = 10000;

        private readonly TcpClient client;
        private readonly StreamWriter writer;
        private readonly BlockingCollection<string> replies = new BlockingCollection<string>();
        private readonly Queue<KeyValuePair<string, string>> pending = new Queue<KeyValuePair<string, string>>();
        private readonly object requestGate = new object();
        private Action<string, string> onValue;

        private SimulatorConnection(string host, TcpClient client)
        {
            Host = host;
            this.client = client;
            writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
            var reader = new StreamReader(client.GetStream());
            var thread = new Thread(() => Read(reader));
            thread.IsBackground = true;
            thread.Start();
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
                    return client.Connected && !replies.IsAddingCompleted;
                }
                catch (ObjectDisposedException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Hands each value the simulator sends to onValue(key, value), on the reader thread: value is
        /// null for an event, and key starts with '@' for a notice. What came before is handed on first.
        /// </summary>
        public void StartReading(Action<string, string> onValue)
        {
            lock (pending)
            {
                this.onValue = onValue;
                while (pending.Count > 0)
                {
                    KeyValuePair<string, string> item = pending.Dequeue();
                    onValue(item.Key, item.Value);
                }
            }
        }

        private void Read(StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.StartsWith("?"))
                    {
                        replies.Add(line.Substring(1));
                        continue;
                    }
                    int split = line.IndexOf('=');
                    string key = split >= 0 ? line.Substring(0, split) : line;
                    if (key.Length == 0)
                        continue;
                    string value = split >= 0 ? line.Substring(split + 1) : null;
                    lock (pending)
                    {
                        if (onValue == null)
                            pending.Enqueue(new KeyValuePair<string, string>(key, value));
                        else
                            onValue(key, value);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                replies.CompleteAdding();
            }
        }

        /// <summary>Writes one line to the simulator (see the protocol above); throws IOException when the link is down.</summary>
        public void Send(string line)
        {
            lock (writer)
                writer.WriteLine(line);
        }

        /// <summary>Asks the simulator and waits for its answer; throws IOException when it fails or does not answer.</summary>
        public string Request(string command, string argument)
        {
            lock (requestGate)
            {
                Send("?" + command + " " + argument);
                string reply;
                if (!replies.TryTake(out reply, RequestTimeout))
                    throw new IOException("The simulator did not answer " + command);
                string answer = reply.StartsWith(command + " ") ? reply.Substring(command.Length + 1) : reply == command ? "" : null;
                if (answer == null)
                    throw new IOException("Unexpected answer to " + command + ": " + reply);
                if (answer.StartsWith("!"))
                    throw new IOException(command + " failed: " + answer.Substring(1));
                return answer;
            }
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
