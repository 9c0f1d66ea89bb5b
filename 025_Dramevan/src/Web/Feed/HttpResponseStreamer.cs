using System;
using System.Collections.Generic;
using System.Threading;
using System.Web;
using Dramevan.Web.Utilities;

namespace Dramevan.Web.Feed
{
    /// <summary>
    /// Streams framed messages into an unbuffered HTTP response, one write at a time in the order they were
    /// begun. A frame is a 4-byte little-endian header, (command &lt;&lt; 24) | payload length, then the payload
    /// (the player's AsyncReader reads them). The streamer is the request's own asynchronous result: Complete
    /// (or Close once the queue is written) ends the request.
    /// </summary>
    public class HttpResponseStreamer : AsyncResult
    {
        private const int MaxPayload = 0x00FFFFFF;
        private readonly HttpResponse _response;
        private readonly int _framesPerFlush;
        private readonly Queue<Write> _queue = new Queue<Write>();
        private bool _writing;
        private int _unflushed;

        private class Write : AsyncResult
        {
            public Write(byte[] frame, AsyncCallback callback, object state) : base(callback, state) { Frame = frame; }
            public byte[] Frame { get; }
        }

        /// <param name="framesPerFlush">Frames written before the response is flushed to the client.</param>
        public HttpResponseStreamer(HttpContext context, AsyncCallback callback, object state, int framesPerFlush) : base(callback, state)
        {
            _response = context.Response;
            _response.BufferOutput = false;
            _response.ContentType = "application/octet-stream";
            _framesPerFlush = Math.Max(1, framesPerFlush);
        }

        public int QueueCount { get { lock (_queue) return _queue.Count; } }

        public bool Closing { get; private set; }

        public IAsyncResult BeginWrite(byte command, byte[] data, AsyncCallback callback, object state)
        {
            if (data.Length > MaxPayload) throw new ArgumentException("Payload larger than a frame can carry", nameof(data));
            var frame = new byte[4 + data.Length];
            BitConverter.GetBytes(((uint)command << 24) | (uint)data.Length).CopyTo(frame, 0);
            Buffer.BlockCopy(data, 0, frame, 4, data.Length);
            var write = new Write(frame, callback, state);
            lock (_queue)
            {
                if (Closing) throw new InvalidOperationException("The stream is closing");
                _queue.Enqueue(write);
                if (_writing) return write;
                _writing = true;
            }
            ThreadPool.QueueUserWorkItem(_ => WriteQueue());
            return write;
        }

        public void EndWrite(IAsyncResult result) => GetResult(result);

        public void Flush()
        {
            try { _response.Flush(); } catch (HttpException) { }
        }

        /// <summary>Ends the request once the queued frames are written.</summary>
        public void Close()
        {
            lock (_queue)
            {
                Closing = true;
                if (_writing) return;
            }
            Complete();
        }

        public void Complete() => Complete(null);

        private void WriteQueue()
        {
            while (true)
            {
                Write write;
                lock (_queue)
                {
                    if (_queue.Count == 0)
                    {
                        _writing = false;
                        if (Closing) break;
                        return;
                    }
                    write = _queue.Dequeue();
                }
                try
                {
                    if (!_response.IsClientConnected) throw new HttpException("The client has disconnected");
                    _response.OutputStream.Write(write.Frame, 0, write.Frame.Length);
                    if (++_unflushed >= _framesPerFlush) { _unflushed = 0; _response.Flush(); }
                    write.Complete();
                }
                catch (Exception e)
                {
                    write.Complete(e);
                }
            }
            Complete();
        }
    }
}
