/*
 * Reads a stream of framed messages from an HTTP response. BeginRequest queues the request on the
 * thread pool, and the response callback stores the response and its stream before queuing the
 * first read. Reads then alternate between a 4-byte header and the payload it announces. Each
 * complete payload goes to eMessage with the reader's Id, and another header read is queued unless
 * the handler returns false. The stopped flag is shared by every callback, and once Close or
 * _Cleanup sets it, pending callbacks return without reading further. Read failures are logged,
 * the connection is released, and eClosed is raised with the exception.
 */
using System;
using System.Net;
using System.Threading;
using System.IO;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows;
using Dramevan.Utilities;

namespace DramevanPlayer.Feed
{
    public sealed class AsyncReader
    {
        /// <summary>
        /// Returning false closes the reader instead of queuing the next header read.
        /// </summary>
        public delegate bool OnMessage(Message msg, Guid id);
        /// <summary>
        /// Receives the exception that ended reading, or null when the reader shut itself down at
        /// the stream position limit.
        /// </summary>
        public delegate void OnClosed(Exception exception);

        /// <summary>
        /// Passed with every message; fixed for the life of the reader.
        /// </summary>
        Guid _id;
        HttpWebRequest _request;
        WebResponse _response;
        Stream _stream;
        /// <summary>
        /// Bytes already filled in the current header or payload buffer, reset to zero before each
        /// new header and each new payload.
        /// </summary>
        int _readOffset;
        /// <summary>
        /// Running total of header and payload bytes read.
        /// </summary>
        long _cbRead;

        /// <summary>
        /// Created once in the constructor so every queued header read uses the same delegate.
        /// </summary>
        WaitCallback _wcReadHeader;

        public AsyncReader()
        {
            _id = Guid.NewGuid();
            _wcReadHeader = _ReadHeader;
        }

        /// <summary>
        /// Set by Close and _Cleanup and cleared by BeginRequest; every callback checks it first so
        /// no read continues after shutdown.
        /// </summary>
        bool stopped = false;

        /// <summary>
        /// Handles every read failure by logging, releasing the connection and then raising
        /// eClosed. Each step has its own try, so listeners still hear of the failure when cleanup
        /// itself throws.
        /// </summary>
        private void _ErrorHandler(Exception exception)
        {
            try
            {
                App.LogToServer(exception);
                _Cleanup();
            }
            catch (Exception ex)
            {
                Dramevan.Utilities.Application.UnhandledException(ex);
                App.LogToServer(ex);
            }

            try
            {
                if (null != this.eClosed)
                    this.eClosed(exception);
            }
            catch (Exception ex)
            {
                Dramevan.Utilities.Application.UnhandledException(ex);
                App.LogToServer(ex);
            }
        }

        private void _Cleanup()
        {
            // A second call returns here, so cleanup runs at most once until BeginRequest clears
            // the flag; after Close it does nothing.
            if (stopped) return;
            stopped = true;

            if (null != _response)
            {
                _response.Close();
                _response = null;
            }
            try
            {
                if (null != _request)
                {
                    // An exception from Abort is swallowed, and the field is cleared either way.
                    _request.Abort();
                }
            }
            catch { }
            finally
            {
                _request = null;
            }
        }

        private void _BeginGetResponse_Complete(IAsyncResult result)
        {
            // The state is the AsyncResult built in BeginRequest, whose Argument is the request.
            AsyncResult<HttpWebRequest> ar = (AsyncResult<HttpWebRequest>)result.AsyncState;
            // Closed while the response was pending: the response is still ended and closed so the
            // connection is released, and the caller's result completes with a cancellation.
            if (stopped)
            {
                try
                {
                    ar.Argument.EndGetResponse(result).Close();
                }
                catch { }
                ar.Complete(new OperationCanceledException("Reader closed"));
                return;
            }
            try
            {
                _response = ar.Argument.EndGetResponse(result);
                // Kept only after the response succeeded, so _Cleanup can abort it.
                _request = ar.Argument;
                _stream = _response.GetResponseStream();
                if (null == _stream)
                    throw new Exception("Stream is empty");
                // The caller's request completes before the first header read is queued; on
                // failure nothing is queued and eClosed is not raised.
                ar.Complete();
            }
            catch (Exception ex)
            {
                App.LogToServer(ex);
                ar.Complete(ex);
                return;
            }

            // Reading starts on a pool thread rather than inside the response callback.
            ThreadPool.QueueUserWorkItem(_wcReadHeader);
        }

        private void _ReadHeader(Object v) 
        {
            if (stopped) return;

            _readOffset = 0;
            byte[] header = new byte[4];
            try
            {
                // The header array travels as the async state, so each completion keeps filling
                // the same array.
                _stream.BeginRead(header, 0, header.Length, _BeginReadHeader_Complete, header);
            }
            catch (Exception ex)
            {
                _ErrorHandler(ex);
            }
        }

        /// <summary>
        /// Header layout is an 8-bit command above a 24-bit length, so a payload is at most
        /// 16,777,215 bytes.
        /// </summary>
        const byte fCmdBits = 8;
        const byte fSizeBits = 32 - fCmdBits; //24-bit packet size
        private void _BeginReadHeader_Complete(IAsyncResult result)
        {
            if (stopped) return;

            byte[] header = (byte[])result.AsyncState;

            // Setting IsAborting from outside ends reading at the next completed read through
            // Close, without raising eClosed.
            if (IsAborting)
            {
                Close();
                return;
            }

            try
            {
                int iRead = _stream.EndRead(result);
                // Zero bytes means the server closed the connection; throwing routes it to
                // _ErrorHandler.
                if (iRead == 0)
                    throw new Exception("Connection Lost");

                _readOffset += iRead;
                _cbRead += (long)iRead;

                // A read may return fewer bytes than asked, so the rest is requested into the same
                // array at the current offset.
                if (_readOffset < header.Length)
                {
                    _stream.BeginRead(header, _readOffset, header.Length - _readOffset, _BeginReadHeader_Complete, header);
                }
                else
                {
                    // BitConverter uses machine byte order; on little-endian, bytes 10 00 00 02
                    // give 0x02000010, so command 2 and a 16-byte payload.
                    UInt32 sOutput = System.BitConverter.ToUInt32(header, 0);
                    UInt32 usCommand = sOutput >> fSizeBits;
                    UInt32 cbPayload = sOutput & 0x00FFFFFF;

                    // The payload is filled from offset 0 of its own new buffer.
                    _readOffset = 0;

                    Message message = new Message(usCommand, new byte[cbPayload]);
                    // Example: at Position 2,147,000,000 a 500,000-byte payload sums to
                    // 2,147,500,000, above 2,147,483,647, so the reader shuts down instead of
                    // reading.
                    if (_stream.Position + cbPayload < 0x7FFFFFFF)
                        _stream.BeginRead(message.Payload, 0, (Int32)cbPayload, _BeginReadPayload_Complete, message);
                    else
                    {
                        //trying to read the stream after its report data 2147483648 bytes (2GB) of data read crashes Silverlight
                        //Since the MJPEG report frame sizes which approach this cbPayload size, we shutdown the stream before we crash
                        try
                        {
                            _Cleanup();
                        }
                        catch (Exception ex)
                        {
                            Dramevan.Utilities.Application.UnhandledException(ex);
                            App.LogToServer(ex);
                        }
                        try
                        {
                            // Null tells listeners the stream ended at the size limit rather than
                            // through a failure.
                            if (null != this.eClosed)
                                this.eClosed(null);
                        }
                        catch (Exception ex)
                        {
                            Dramevan.Utilities.Application.UnhandledException(ex);
                            App.LogToServer(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _ErrorHandler(ex);
            }
        }

        private void _BeginReadPayload_Complete(IAsyncResult result)
        {
            if (stopped) return;

            Message message = (Message)result.AsyncState;

            if (IsAborting)
            {
                Close();
                return;
            }

            try
            {
                int iRead = _stream.EndRead(result);
                // Zero bytes is a lost connection only when bytes were expected; an empty payload
                // completes at once and is still delivered.
                if (iRead == 0 && message.Payload.Length != 0)
                    throw new Exception("Connection Lost");

                _readOffset += iRead;
                _cbRead += (long)iRead;

                if (_readOffset < message.Payload.Length)
                {
                    _stream.BeginRead(message.Payload, _readOffset, message.Payload.Length - _readOffset, _BeginReadPayload_Complete, message);
                }
                else
                {
                    // With no handler attached, messages are dropped and reading continues.
                    if (null != eMessage)
//if we wish to close the stream when we are done sending the messages
                        if (!eMessage(message, _id))
                        {
                            Close();
                            return;
                        }

                    // The next header is queued only after the handler returns, so messages arrive
                    // one at a time in stream order.
                    ThreadPool.QueueUserWorkItem(_wcReadHeader);
                }
            }
            catch (Exception ex)
            {
                _ErrorHandler(ex);
            }
        }

        public event OnMessage eMessage;

        public event OnClosed eClosed;

        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Clearing stopped lets a closed reader be reused. Turning off read buffering lets the
        /// response stream be read as data arrives. The returned result completes when the response
        /// arrives, not when reading ends.
        /// </summary>
        public IAsyncResult BeginRequest(Uri source, AsyncCallback callback, object state)
        {
            stopped = false;
            HttpWebRequest hreq = (HttpWebRequest)WebRequest.CreateHttp(source);
            hreq.AllowReadStreamBuffering = false;

            AsyncResult<HttpWebRequest> ar = new AsyncResult<HttpWebRequest>(hreq, callback, state);
            // BeginGetResponse is issued from a pool thread.
            ThreadPool.QueueUserWorkItem(_asyncBeginGetResponse, ar);

            return (IAsyncResult)ar;
        }

        private void _asyncBeginGetResponse(Object state)
        {
            AsyncResult<HttpWebRequest> ar = (AsyncResult<HttpWebRequest>)state;
            // Close ran before this queued work started, so the request is never sent.
            if (stopped)
            {
                ar.Complete(new OperationCanceledException("Reader closed"));
                return;
            }
            try
            {
                ar.Argument.BeginGetResponse(_BeginGetResponse_Complete, ar);
            }
            catch (Exception ex)
            {
                App.LogToServer(ex);
                ar.Complete(ex);
            }
        }

        public void EndRequest(IAsyncResult result)
        {
            AsyncResult<HttpWebRequest>.GetResult(result);
        }

        /// <summary>
        /// Closes the response without aborting the request or raising eClosed; pending read
        /// callbacks see stopped and return.
        /// </summary>
        public void Close() 
        {
            if (stopped) return;
            stopped = true;

            if (null != _response)
            {
                _response.Close();
            }
            this._request = null;
        }

        /// <summary>
        /// Checked by both read callbacks after each completed read.
        /// </summary>
        public bool IsAborting { get; set; }
        public string Name { get; set; }
    }
}
