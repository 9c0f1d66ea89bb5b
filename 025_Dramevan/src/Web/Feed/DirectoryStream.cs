/*
 * Streams live audio or video samples from a directory device to an HTTP client through an
 * HttpResponseStreamer. Connect resolves the device, Base64-decoding the source if needed, and
 * keeps its event stream. SubscribeSource then writes an open-media message with the media type
 * GUIDs and the device's format block. The class registers itself for sample callbacks only after
 * that write completes, so the client knows the format before samples arrive. OnEvent frames each
 * sample and queues an asynchronous write. Write failures, a queue backlog or a sent error or
 * reset message end in Close, which unregisters the callback and closes the streamer.
 */
using Dramevan.Shared;
using DramevanPlayer.Feed.Live;
using DirectoryLib;
using Elmah;
using System;
using System.IO;
using System.Web;
using jalderia.multimedia.foundation.core;
using Unity;

namespace Dramevan.Web.Feed
{
    /// <summary>
    /// Conveys audio/video MJPEG frames via the HTTP protocol
    /// </summary>
    public class DirectoryStream : IStreamSource, IMediaEventStreamCallback
    {
        /// <summary>
        /// Limit in megabytes; CheckMemoryThreshold scales it by 1024 to 1,024,000 so it can be
        /// compared with a working set measured in kilobytes.
        /// </summary>
        const int maxWorkingSetInMB = 1000;
        protected HttpResponseStreamer _streamer;
        protected AsyncCallback _acBeginWrite_Complete;
        protected IMediaEventStream _eventStream;
        protected int _cFrames;
        protected Elmah.ErrorLog _errorLogAccess;
        /// <summary>
        /// Static, so this flag is shared by every DirectoryStream in the process rather than held
        /// per connection.
        /// </summary>
        static bool _sentRefresh = false;
        /// <summary>
        /// Set by _MediaSourceReady from the device type: video or audio sample command, otherwise
        /// Unknown.
        /// </summary>
        private LiveCommands _sampleType;

        DirectoryLib.DirectoryDevice _directoryDevice;



        /// <summary>
        /// Its signature matches HostingEnvironmentLifecycleObserver.ShutdownHandler, so it can
        /// serve as that handler and close the connection on host shutdown.
        /// </summary>
        void _hostingEnvironmentLifecycleObserver_Shutdown(bool immediate)
        {
            Close();
        }

        /// <summary>
        /// Completion for queued sample writes; if EndWrite throws, _Error closes the whole
        /// connection.
        /// </summary>
        protected void _BeginWrite_Complete(IAsyncResult result)
        {
            try { _streamer.EndWrite(result); }
            catch (Exception ex) { _Error(ex); }
        }

        /// <summary>
        /// Any write failure ends the connection; the exception is not logged on this path.
        /// </summary>
        protected void _Error(Exception exception)
        {
            bool handlingError = _streamer.Closing;
            Close();
        }


        /// <summary>
        /// Logs first, then sends the message; the message's write completion closes the
        /// connection.
        /// </summary>
        protected void _LogAndWriteError(Exception exception, string clientMessage)
        {
            _LogError(exception);
            _SendErrorMessage(clientMessage);
        }

        /// <summary>
        /// Sends a video source reset request to the client then closes the client connection
        /// </summary>
        protected void _ResetLivePlayer()
        {
            _SendResetMessage();
        }

        protected void _SendErrorMessage(string message)
        {
            // With no message or no streamer, nothing is sent and the connection is not closed
            // here.
            if (string.IsNullOrEmpty(message)) { return; }
            if (_streamer == null) { return; }

            byte[] buf = System.Text.Encoding.UTF8.GetBytes(message);

            // The command byte goes ahead of the UTF-8 message bytes; _SendErrorMessageComplete
            // flushes and then closes.
            try { _streamer.BeginWrite((byte)LiveCommands.ReportErrorMessage, buf, new AsyncCallback(_SendErrorMessageComplete), null); }
            catch (Exception ex) { _Error(ex); }
        }

        protected void _SendResetMessage()
        {
            string message = "Reset the live player";
            byte[] buf = System.Text.Encoding.UTF8.GetBytes(message);

            try { _streamer.BeginWrite((byte)LiveCommands.ReportResetVideoSource, buf, new AsyncCallback(_SendResetVideoSourceComplete), null); }
            catch (Exception ex) { _Error(ex); }
        }

        protected void _SendErrorMessageComplete(IAsyncResult result)
        {
            try
            {
                // Flush comes before Close so the error text reaches the client before the
                // connection drops; failures here are only logged and are not routed back through
                // _Error.
                _streamer.EndWrite(result);
                _streamer.Flush();
                Close();
            }
            catch (Exception ex) { _LogError(ex); }
        }

        protected void _SendResetVideoSourceComplete(IAsyncResult result)
        {
            try
            {
                // Same order as the error path: finish the write, flush, then close, so the player
                // gets the reset command before disconnecting.
                _streamer.EndWrite(result);
                _streamer.Flush();
                Close();
            }
            catch (Exception ex) { _LogError(ex); }
        }

        protected void _LogError(Exception ex)
        {
            // Without an error log, errors are silently dropped.
            if (_errorLogAccess == null) { return; }

            var errorWithStats = new Error(ex);
            errorWithStats.Time = DateTime.UtcNow;
            errorWithStats.Type = "Live stream error";
            // Replaces the message taken from the exception with a device status line.
            errorWithStats.Message = "Graph status: " + GetDeviceStatus();
            _errorLogAccess.Log(errorWithStats);
        }

        protected string GetDeviceStatus()
        {
            var status = string.Empty;
            return status;
        }

        #region IStreamSource Members
        /// <summary>
        /// Steps: keep the streamer, resolve the directory service from the container, decode the
        /// source, look up the device and its stream, then start the open-media handshake.
        /// </summary>
        public void Connect(string source, HttpResponseStreamer streamer)
        {
            try
            {
                // The streamer is stored before anything can throw, so the catch path can still
                // write an error to the client.
                _streamer = streamer;

                var directoryService = Bootstrapper.Container.Resolve<IDirectoryService>();

                if (Base64Helper.IsEncoded(source))
                    source = Base64Helper.Decode(source);

                _directoryDevice = directoryService.GetDevice(source);
                var eventstream = _directoryDevice.GetStream();
                // If the device has no stream, nothing is sent and the connection is left open
                // without a subscription.
                if (eventstream != null)
                {
                    _eventStream = eventstream;
                    SubscribeSource();

                }
            }
            catch (Exception ex)
            {
                // The client receives the localized connect-error text, and its write completion
                // closes the connection.
                _LogAndWriteError(ex, Shared.AppResources.GraphStream_ConnectingToStreamErrorMessage);
            }
        }

        /// <summary>
        /// Unsubscribes before closing the streamer so no further OnEvent callbacks write to it;
        /// clearing _eventStream makes a repeat Close skip RemoveCallback.
        /// </summary>
        public void Close()
        {
            UnsubscribeSource();

            if (_streamer != null)
                _streamer.Close();
            _eventStream = null;

        }

        protected void SubscribeSource()
        {
            // Nothing to announce until Connect has obtained an event stream.
            if (_eventStream == null) { return; }

            SendMediaStartedAndSubscribeToSource();


        }

        private void SendMediaStartedAndSubscribeToSource()
        {
            //notify client we're sending video
            _MediaSourceReady();
        }

        protected void UnsubscribeSource()
        {
            if (_eventStream == null) { return; }
            _eventStream.RemoveCallback(this);
        }


        #endregion

        # region Media source events

        /// <summary>
        /// Payload is a 16-byte major type GUID, a 16-byte subtype GUID, then the device's private
        /// format block if present. For example, video with 88 bytes of private data gives 16 + 16
        /// + 88 = 120 bytes.
        /// </summary>
        protected void _MediaSourceReady()
        {
            try
            {
                byte[] MajorType = null;
                byte[] SubType = null;
                byte[] formatBlock = null;
                switch (_directoryDevice.Type)
                {
                    case DirectoryType.VIDEO:
                        _sampleType = LiveCommands.ReportVideoSample;
                        MajorType = dramevanWorkerManager.Media.MediaTypes.guidMediaType_Video.ToByteArray();
                        SubType = dramevanWorkerManager.Media.MediaTypes.guidMediaSubType_VideoMJPEG.ToByteArray();
                        formatBlock = _directoryDevice.PrivateData;
                        break;
                    case DirectoryType.AUDIO:
                        _sampleType = LiveCommands.ReportAudioSample;
                        MajorType = dramevanWorkerManager.Media.MediaTypes.guidMediaType_Audio.ToByteArray();
                        SubType = dramevanWorkerManager.Media.MediaTypes.guidMediaSubType_PCMAudio.ToByteArray();
                        formatBlock = _directoryDevice.PrivateData;
                        break;

                    case DirectoryType.DATA:
                        _sampleType = LiveCommands.Unknown;
                        break;
                    default:
                        _sampleType = LiveCommands.Unknown;
                        break;
                }
                byte[] buf = null;
                using (var stream = new MemoryStream())
                {
                    stream.Write(MajorType, 0, MajorType.Length);
                    stream.Write(SubType, 0, SubType.Length);
                    if (formatBlock != null)
                        stream.Write(formatBlock, 0, formatBlock.Length);
                    buf = stream.ToArray();
                }

                // The completion callback, not this method, subscribes to samples.
                _streamer.BeginWrite((byte)LiveCommands.ReportOpenMediaCompleted, buf, new AsyncCallback(_SendOpenMedia_Complete), null);
            }
            catch (Exception ex) { _LogAndWriteError(ex, "Stream could not be started"); }
        }


        /// <summary>
        /// AddCallback runs only after the open-media write has finished, so sample writes never go
        /// ahead of the media-type message.
        /// </summary>
        protected void _SendOpenMedia_Complete(IAsyncResult result)
        {
            try
            {
                _streamer.EndWrite(result);//finish up writing

                _eventStream.AddCallback(this); //subscribe to Video graph for media samples
            }
            catch (Exception ex) { _LogAndWriteError(ex, "There was an error opening the stream"); }

        }
        /// <summary>
        /// Sends a reset only when the shared flag is false and usage exceeds the threshold;
        /// returns whether a reset was sent.
        /// </summary>
        bool CheckMemoryThreshold()
        {
            var usage = GetCurrentMemoryUsage();
            var threshold = maxWorkingSetInMB * 1024.0;

            if (!_sentRefresh && usage > threshold)
            {
                _ResetLivePlayer();
                return true;
            }
            return false;

        }
        /// <summary>
        /// Divides the working set in bytes by 1024, giving kilobytes. For example, 1,500,000,000
        /// bytes is about 1,464,844, which is above 1,024,000 and triggers a reset.
        /// </summary>
        double GetCurrentMemoryUsage()
        {
            double GB = 1024.0;
            var workingSet = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64;
            return workingSet / GB;
        }
        /// <summary>
        /// Runs once per sample batch: checks memory for video devices, then for each sample reads
        /// its header, gets its length, copies its bytes and queues one framed write.
        /// </summary>
        public unsafe int OnEvent(IMediaEventStream stream, tMediaStreamEvents evt, Interop.Core.BaseInterface payload, IntPtr pCookie)
        {
            if (_directoryDevice.Type.Equals(DirectoryType.VIDEO))
            {
                CheckMemoryThreshold();
            }
            IMediaSamples samples = (IMediaSamples)payload;
            uint cs = samples.SampleCount();
            for (uint x = 0; x < cs; x++)
            {
                uint streamIndex = 0;
                IntPtr pHeader = IntPtr.Zero;

                // The header is read for each sample, so every sample in the batch gets its own
                // timestamp and stream index.
                int hr = samples.GetHeader(x, out streamIndex, out pHeader);
                dramevanWorkerManager.Core.Base.ThrowFailed(hr);

                // Copies the native header into a managed struct; its timestamp and stream index
                // go into each frame.
                tMFSampleHeader header = (tMFSampleHeader)System.Runtime.InteropServices.Marshal.PtrToStructure(pHeader, typeof(tMFSampleHeader));

                uint sampleLength = 0;


                // A null buffer asks only for the sample's length, so the array below can be sized
                // exactly.
                hr = samples.Copy(x, ref sampleLength, null);
                dramevanWorkerManager.Core.Base.ThrowFailed(hr);

                // Zero-length samples are skipped and produce no frame.
                if (sampleLength != 0)
                {
                    byte[] sample = new byte[sampleLength];
                    // Pins the array so the native copy can write straight into it.
                    fixed (byte* ptr = sample)
                    {
                        hr = samples.Copy(x, ref sampleLength, ptr);
                        dramevanWorkerManager.Core.Base.ThrowFailed(hr);
                    }
                    // Serializes the backlog check and BeginWrite when callbacks overlap.
                    lock (this)
                    {
                        try
                        {
                            // Backpressure: more than 200 pending writes closes the connection and
                            // abandons the rest of the batch.
                            if (_streamer.QueueCount > 200)
                            {
                                Close();
                                return 0;
                            }
                            LiveCommands command = LiveCommands.Unknown;


                            switch (_directoryDevice.Type)
                            {
                                case DirectoryType.VIDEO:
                                    command = LiveCommands.ReportVideoSample;
                                    break;
                                case DirectoryType.AUDIO:
                                    command = LiveCommands.ReportAudioSample;
                                    break;
                                case DirectoryType.DATA:
                                    command = LiveCommands.Unknown;
                                    break;
                                default:
                                    command = LiveCommands.Unknown;
                                    break;
                            }


                            //length, timestamp, metadata length,streamindex then payload

                            byte[] buffer = new byte[24 + sample.Length];
                            // Example: a 5,000-byte sample gives a 5,024-byte buffer with length
                            // at offsets 0–7, timestamp at 8–15, metadata length at 16–19, stream
                            // index at 20–23 and payload from 24. BitConverter uses the machine's
                            // byte order.
                            Array.Copy(BitConverter.GetBytes((long)sample.Length), 0, buffer, 0, 8);
                            Array.Copy(BitConverter.GetBytes((long)header.llTimestamp), 0, buffer, 8, 8);
                            //A metadata length of 1 is MJPEG. 
                            Array.Copy(BitConverter.GetBytes(1), 0, buffer, 16, 4);
                            Array.Copy(BitConverter.GetBytes((uint)header.dwStreamIndex), 0, buffer, 20, 4);
                            Array.Copy(sample, 0, buffer, 24, sample.Length);
                            _streamer.BeginWrite((byte)command, buffer, _acBeginWrite_Complete, null);
                        }
                        catch (Exception ex)
                        {
                            // Framing or write failures close the connection through _Error.
                            _Error(ex);
                        }
                    }
                }
            }
            return 0; //S_OK


        }








        #endregion
    }
}
