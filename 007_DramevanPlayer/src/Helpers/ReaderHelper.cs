/*
 * Keeps a registry of AsyncReader connections keyed by reader Id, each subscribed to one shared
 * message handler. AllocateConnection creates and registers a reader. ReleaseConnection
 * unsubscribes and closes one, then sweeps out connections older than the timeout.
 * CleanupConnections releases all of them. The dictionary is guarded by a lock on itself.
 */
using DramevanPlayer.Feed;
using System;
using System.Collections.Generic;

namespace DramevanPlayer.Helpers
{
    public class ReaderHelper
    {
        private AsyncReader.OnMessage _OnMessage;
        private Dictionary<Guid, Connection> _connections = new Dictionary<Guid, Connection>();
        private int _parentId;
        /// <summary>
        /// The timeout in seconds used by the sweep in KillInactiveConnections.
        /// </summary>
        private int _maxSeconds = 10;

        public ReaderHelper(AsyncReader.OnMessage OnMessage, int parentId)
        {
            _OnMessage = OnMessage;
            _parentId = parentId;
        }

        public AsyncReader AllocateConnection()
        {
            AsyncReader Reader = new AsyncReader();
            lock (_connections)
            {
                // Dictionary.Add throws if a reader with the same Id is already registered.
                _connections.Add(Reader.Id, new Connection(Reader, _OnMessage));
            }

            return Reader;
        }

        public void ReleaseConnection(Guid readerId)
        {
            Connection conn = null;
            lock (_connections)
            {
                Connection targetConn;
                // An unknown Id releases nothing, but the sweep below still runs.
                if (_connections.TryGetValue(readerId, out targetConn))
                {
                    conn = targetConn;
                    _connections.Remove(readerId);
                }
            }

            // The release runs outside the lock, so closing a reader does not hold the lock while
            // other callers wait.
            if (conn != null)
            {
                conn.Release(_OnMessage);
            }

            KillInactiveConnections();
        }

        public void CleanupConnections()
        {
            lock (_connections)
            {
                foreach (var c in _connections)
                {
                    c.Value.Release(_OnMessage);
                }

                _connections.Clear();
            }
        }

        void KillInactiveConnections()
        {
            //when client crashes or something the connection remains open - this kills them all 
            List<AsyncReader> insactiveConnections = new List<AsyncReader>();
            lock (_connections)
            {
                // Readers are collected first and removed afterwards, because removing from a
                // Dictionary while enumerating it throws.
                foreach (var con in _connections)
                {
                    if (con.Value.HasTimedout(_maxSeconds))
                    {
                        insactiveConnections.Add(con.Value.Reader);
                    }
                }

                foreach (var con in insactiveConnections)
                {
                    _connections.Remove(con.Id);
                }
            }

            foreach (var con in insactiveConnections)
            {
                // IsAborting is set before Close, and the handler is detached so that a swept
                // reader no longer invokes it.
                con.IsAborting = true;
                con.Close();
                con.eMessage -= _OnMessage;
            }
        }

        class Connection
        {
            AsyncReader _reader;
            DateTime _datetime;

            public AsyncReader Reader { get { return _reader; } }

            public Connection(AsyncReader reader, AsyncReader.OnMessage OnMessage)
            {
                _reader = reader;
                Activate(OnMessage);
            }

            public void Release(AsyncReader.OnMessage OnMessage)
            {
                //close socket connection
                _reader.eMessage -= OnMessage;
                _reader.Close();
            }

            public void Activate(AsyncReader.OnMessage OnMessage)
            {
                _reader.eMessage += new AsyncReader.OnMessage(OnMessage);
                // Age is measured from this point. Because the constructor calls Activate, a
                // connection times out once more than _maxSeconds have passed since allocation,
                // unless Activate is called again.
                _datetime = DateTime.Now;
            }

            public bool HasTimedout(int maxSeconds)
            {
                return (DateTime.Now - _datetime).TotalSeconds > maxSeconds;
            }
        }
    }
}
