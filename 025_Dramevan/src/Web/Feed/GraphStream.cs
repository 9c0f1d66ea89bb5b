/*
 * Streams the media frames of one simulation graph to an HTTP client as binary messages, each
 * tagged with a command byte. Connect looks up the graph by its numeric source id and subscribes
 * to it. Once the graph reports ready, an open-media message carries its media types and private
 * data, and after that each frame is written with a 24-byte header. Failures are logged, and where
 * there is client text it is sent as an error message whose write completion closes the stream.
 * Close is also reached on host shutdown, on graph disposal and when the write queue backs up.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Web;

using dramevanWorkerManager.Media;
using Dramevan.Shared;
using Dramevan.Web.Helpers;
using DramevanPlayer.Feed.Live;
using Elmah;
using Unity;
using Dramevan.Utilities;
using CSharp.Library.Enums;
using CSharp.Library.Log;

namespace Dramevan.Web.Feed
{
    public class GraphStream : IStreamSource
    {
        #region Methods

        public GraphStream()
            : base()
        {

            _errorLogAccess = ErrorLog.GetDefault(HttpContext.Current);
            // The delegate is created once here, so each frame write reuses the same instance
            // instead of converting the method group again.
            _acBeginWrite_Complete = _BeginWrite_Complete;

            // Host shutdown is routed to Close, so the stream and the graph subscription are
            // released when the application stops.
            _hostingEnvironmentLifecycleObserver = new HostingEnvironmentLifecycleObserver(_hostingEnvironmentLifecycleObserver_Shutdown);
        }

        void _hostingEnvironmentLifecycleObserver_Shutdown(bool immediate)
        {
            Close();
        }

        /// <summary>
        /// Runs for every frame the subscribed graph delivers; the lock serialises the queue check
        /// and the write with other frames.
        /// </summary>
        protected void onFrameHandler(
            dramevanWorkerManager.Media.MediaFrame frame
            )
        {
            // The counter is incremented outside the lock.
            ++_cFrames;
            lock (this)
            {
                try
                {
                    // More than 200 pending writes (201 or more) means the client is not keeping
                    // up, so the stream is ended instead of buffering further.
                    if (200 < _streamer.QueueCount)
                    {
                        Close();
                        return;
                    }

                    // Header layout: payload length as Int64 at offset 0, time as Int64 at 8, type
                    // as UInt32 at 16, index as UInt32 at 20, then the payload at 24. For example,
                    // a 1000-byte frame gives a 1024-byte message. BitConverter uses the machine's
                    // byte order.
                    byte[] data = new byte[24 + frame.Data.Length];
                    Array.Copy(BitConverter.GetBytes((Int64)frame.Data.Length), 0, data, 0, sizeof(Int64));
                    Array.Copy(BitConverter.GetBytes((Int64)frame.Time), 0, data, 8, sizeof(Int64));
                    Array.Copy(BitConverter.GetBytes((UInt32)frame.Type), 0, data, 16, sizeof(UInt32));
                    Array.Copy(BitConverter.GetBytes((UInt32)frame.Index), 0, data, 20, sizeof(UInt32));
                    Array.Copy(frame.Data, 0, data, 24, frame.Data.Length);

                    // The command byte is the sample type chosen in _MediaSourceReady, so frames
                    // are tagged as video, audio or unknown.
                    _streamer.BeginWrite((byte)_sampleType, data, _acBeginWrite_Complete, null);
                }
                catch (Exception ex)
                {
                    _Error(ex);
                }
            }
        }

        protected void _BeginWrite_Complete(
            IAsyncResult result
            )
        {
            try
            {
                _streamer.EndWrite(result);
            }
            catch (Exception ex)
            {
                _Error(ex);
            }
        }

        /// <summary>
        /// Any write failure ends the whole stream; the exception is only asserted non-null, not
        /// logged.
        /// </summary>
        protected void _Error(
            Exception exception
            )
        {
            Debug.Assert(null != exception);

            Close();
        }

        /// <summary>
        /// The order matters: the error is logged first, because sending the client message
        /// eventually closes the stream.
        /// </summary>
        protected void _LogAndWriteError(
            Exception exception,
            String clientMessage
            )
        {
            _LogError(exception);
            _SendErrorMessage(clientMessage);
        }

        protected void _LogError(
            Exception ex
            )
        {
            var error = new Error(ex);
            error.Time = System.DateTime.UtcNow;
            error.Type = "Live stream error";
            // The graph's own status text is included only when the graph reports an error, as
            // GetGraphStatus shows.
            error.Message = "Graph status: " + GetGraphStatus();
               
            _errorLogAccess.Log(error);
        }

        /// <summary>
        /// Returns an empty string when there is no graph or the graph is not in an error state;
        /// callers treat empty as "use a fallback message".
        /// </summary>
        protected string GetGraphStatus()
        {
            string statusMessage = string.Empty;

            if (null == _graph)
            {
                return statusMessage;
            }

            if (_graph.getError())
            {
                _graph.getStatusMessage(out statusMessage);
            }
            return statusMessage;
        }

        #region IStreamSource

        public void Connect(
            String source,
            HttpResponseStreamer streamer
            )
        {
            try
            {
                _streamer = streamer;

                // The source string must be an integer graph id; a non-numeric value throws here
                // and is reported through the catch below as a connecting error.
                var simulationManager = Bootstrapper.Container.Resolve<ISimulationManager>();
                _graph = simulationManager.FindGraph(Int32.Parse(source));
           
                if (null == _graph)
                {
                    _LogAndWriteError(new ApplicationException(AppResources.GraphStream_NoGraphAvailableErrorMessage),
                      AppResources.GraphStream_DeviceNotFoundErrorMessage
                      ); // Client error
                    return;
                }

                // Nothing is sent to the client yet; the open-media message waits for the graph's
                // ready callback.
                SubscribeSource();
            }
            catch(Exception ex)
            {
                _LogAndWriteError(ex, AppResources.GraphStream_ConnectingToStreamErrorMessage);		// Client error
            }
        }

        /// <summary>
        /// Can run more than once, because shutdown, disposal, errors and completed error messages
        /// all lead here. Clearing _graph makes later calls skip the unsubscribe.
        /// </summary>
        public void Close()
        {
            UnsubscribeSource();

            if (null != _streamer)
            {
                _streamer.Close();
            }

            _graph = null;
            // A closed stream no longer waits for the host's shutdown.
            System.Web.Hosting.HostingEnvironment.UnregisterObject(_hostingEnvironmentLifecycleObserver);
        }

        #endregion
        #endregion

        #region MediaSource

        protected void SubscribeSource()
        {
            if (null == _graph)
            {
                return;
            }
            Debug.Assert(null != _graph);

            // Registers four callbacks: frames, status changes, readiness and disposal.
            // UnsubscribeSource removes only the first two.
            _graph.Subscribe(onFrameHandler, onStatusHandler, _MediaSourceReady, _GraphDisposed);
        }

        protected void UnsubscribeSource()
        {
            if (null == _graph)
            {
                return;
            }
           
            Debug.Assert(null != _graph);

            _graph.UnSubscribe(onFrameHandler, onStatusHandler);

        }

        protected void _MediaSourceReady(
            dramevan.IGraph graph,
            Boolean success
            )
        {
            try
            {
                // A null graph and a failed start are handled alike: the graph's error status is
                // sent if it has one, otherwise a generic not-ready message.
                if (null == graph)
                {
                    string message = this.GetGraphStatus();

                    if (string.IsNullOrEmpty(message))
                    {
                        message = AppResources.GraphStream_MediaSourceNotReadyErrorMessage;
                    }
                    _LogAndWriteError(new ApplicationException(AppResources.GraphStream_MediaSourceNullErrorMessage), message);//Client error
                    return;
                }

                if (false == success)
                {
                    string statusMessage = this.GetGraphStatus();
                    if (string.IsNullOrEmpty(statusMessage))
                    {
                        statusMessage = AppResources.GraphStream_MediaSourceNotReadyErrorMessage;
                    }

                    _LogAndWriteError(new ApplicationException(AppResources.GraphStream_MediaSourceInitializationFailedErrorMessage), statusMessage); // Client error
                    return;
                }

                // The sample type is taken from _graph, not from the graph argument, and every
                // later frame write uses it as its command byte.
                if (MediaTypes.guidMediaType_Video == _graph.PrimaryType())
                {
                    _sampleType = LiveCommands.ReportVideoSample;
                }
                else if (MediaTypes.guidMediaType_Audio == _graph.PrimaryType())
                {
                    _sampleType = LiveCommands.ReportAudioSample;
                }
                else
                {
                    _sampleType = LiveCommands.Unknown;
                }

                // Payload: primary media type GUID (16 bytes), secondary type GUID (16 bytes),
                // then the private data. For example, 10 bytes of private data give a 42-byte
                // message.
                Byte[] data = null;
                using (MemoryStream stream = new MemoryStream())
                {
                    Byte[] result = _graph.PrimaryType().ToByteArray();
                    stream.Write(result, 0, result.Length);

                    result = _graph.SecondaryType().ToByteArray();
                    stream.Write(result, 0, result.Length);

                    result = _graph.PrivateData();
                    stream.Write(result, 0, _graph.PrivateData().Length);

                    data = stream.ToArray();
                }

                _streamer.BeginWrite((byte)LiveCommands.ReportOpenMediaCompleted, data, _SendOpenMedia_Complete, null);
            }
            catch(Exception ex)
            {
                _LogAndWriteError(ex, "Stream could not be started");// Client error
            }
        }

        protected void _GraphDisposed(
            object sender,
            EventArgs e
            )
        {
            // Disposal of any graph other than the one this stream uses is ignored.
            if (sender != _graph)
            {
                return;
            }

            Close();
        }

        protected void _SendErrorMessage(
            String message
            )
        {
            // The message is sent as UTF-8 text under the error command; its completion closes the
            // stream, so this is always the last message sent.
            byte[] data = Encoding.UTF8.GetBytes(message);

            try
            {
                _streamer.BeginWrite((byte)LiveCommands.ReportErrorMessage, data, _SendErrorMessageComplete, null);
            }
            catch (Exception ex)
            {
                _Error(ex);
            }
        }

        protected void _SendErrorMessageComplete(
            IAsyncResult result
            )
        {
            try
            {
                // Flushing before Close pushes the error text to the client before the response is
                // closed.
                _streamer.EndWrite(result);
                _streamer.Flush();
                this.Close();
            }
            catch (Exception ex)
            {
                // Only logged here; the error cannot be reported to the client once this write has
                // failed.
                _LogError(ex);
            }
        }

        #endregion

        protected void _SendOpenMedia_Complete(
            IAsyncResult result
            )
        {
            try
            {
                _streamer.EndWrite(result);
            }
            catch(Exception ex)
            {
                // If the open-media write fails, an error message is attempted, and its completion
                // closes the stream.
                _LogAndWriteError(ex, AppResources.GraphStream_OpeningStreamErrorMessage);// Client error
            }
        }

        /// <summary>
        /// Status reports without the error flag are ignored; an error sends the graph's message to
        /// the client and so ends the stream.
        /// </summary>
        private void onStatusHandler(bool error, uint code, string message)
        {
            if (error)
            {
                _LogAndWriteError(new ApplicationException(AppResources.GraphStream_MediaSourceErrorMessage), message); // Client error
            }
        }

        #region Fields
        /// <summary>
        /// Set in Connect and used by every write, so no callback here can run before Connect has
        /// set it.
        /// </summary>
        protected HttpResponseStreamer _streamer;
        protected AsyncCallback _acBeginWrite_Complete;

        protected dramevan.IGraph _graph;

        /// <summary>
        /// Counts frames received, including those that arrive after the stream is closed, because
        /// it is incremented before any check.
        /// </summary>
        protected int _cFrames;
        private LiveCommands _sampleType;

        protected ErrorLog _errorLogAccess;
        /// <summary>
        /// Registered with the hosting environment for shutdown notice, and unregistered in Close.
        /// </summary>
        private HostingEnvironmentLifecycleObserver _hostingEnvironmentLifecycleObserver;

        #endregion
    }
}
