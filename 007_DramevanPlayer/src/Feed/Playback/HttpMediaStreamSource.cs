/*
 * Connects a StorageReader to the Silverlight media pipeline. The constructor creates the reader
 * with callbacks for new samples and buffering progress, and subscribes to its discontinuity and
 * stream-description events. The first stream-description event picks a format handler from the
 * factory. OpenMediaAsync then reports that handler's attributes and descriptions, so the event
 * must arrive before the pipeline opens the media. Each GetSampleAsync asks the reader for
 * samples, which come back through _OnNewSample, are converted by the handler and are reported to
 * the pipeline.
 */
using System;
using System.Threading;
using System.Windows.Media;

using Dramevan.Utilities;
using DramevanPlayer.Helpers;

namespace DramevanPlayer.Feed.Playback
{
    public class HttpMediaStreamSource : MediaStreamSource
    {
        public ManualResetEvent SourceIsReady { get; set; }
        public StorageReader StorageReader
        {
            get { return _storageReader; }
        }

        public long LastSampleStart
        {
            // Adding zero through Interlocked gives an atomic read of the 64-bit value that
            // _OnNewSample writes.
            get { return Interlocked.Add(ref _lastSampleStart, 0); }
        }

        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Subscribers receive a time that TimeHelper has already converted, never a negative one.
        /// </summary>
        public delegate void tFnOnDiscontinuity(MediaStreamType type, long time);
        public event tFnOnDiscontinuity eOnDiscontinuity;

        /// <summary>
        /// Shared by all instances; each constructor increments it and copies the result into _id,
        /// which tags every trace line.
        /// </summary>
        static int _idCounter = 0;
        int _id = 0;
        StorageReader _storageReader = null;
        IDiagnosticsTracer _tracer = null;
        IMediaSourceHandlerFactory _sourceHandlerFactory = null;
        /// <summary>
        /// Stays null until HandleStreamDescriptionsEvent creates it. OpenMediaAsync, _OnNewSample
        /// and HandleDiscontinuityEvent all dereference it.
        /// </summary>
        public IMediaSourceHandler _sourceHandler = null;
        /// <summary>
        /// Private data of the first description, passed to the handler on every sample so
        /// VideoH264 can put it in front of the first frame.
        /// </summary>
        byte[] _streamPrivateData = null;
        /// <summary>
        /// Start time of the most recent sample that converted without error, in storage units
        /// before conversion.
        /// </summary>
        long _lastSampleStart;
        bool _isRawBuffer;

        public HttpMediaStreamSource(IMediaSourceHandlerFactory sourceHandlerFactory, IDiagnosticsTracer tracer)
        {
            _tracer = tracer;

            Interlocked.Increment(ref _idCounter);
            _id = _idCounter;

            // set as not signalled
            this.SourceIsReady = new ManualResetEvent(false);
            _sourceHandlerFactory = sourceHandlerFactory;
            // Through these two callbacks, converted samples and buffering progress reach the base
            // class report methods.
            _storageReader = new StorageReader(_id, tracer, _OnNewSample, _OnBufferingProgress);
            _storageReader.RaiseDiscontinuity += new EventHandler<DiscontinuityEventArgs>(HandleDiscontinuityEvent);
            _storageReader.RaiseStreamDescriptions += new EventHandler<StreamDescriptionsEventArgs>(HandleStreamDescriptionsEvent);
        }

        public IAsyncResult BeginStreaming(ulong time, AsyncCallback callback, object state)
        {
            return _storageReader.BeginStreaming(time, callback, state);
        }

        public void EndOpen(IAsyncResult result)
        {
            _tracer.Debug(_id, 5, "EndOpen");
            AsyncResult.GetResult(result);
        }

        public void Close()
        {
            _storageReader.Close();
        }

        protected override void CloseMedia()
        {
            _tracer.Debug(_id, 5, "CloseMedia");
        }

        protected override void GetDiagnosticAsync(MediaStreamSourceDiagnosticKind diagnosticKind)
        {
            _tracer.Debug(_id, 5, "GetDiagnosticAsync", String.Format("diagnosticKind={0}", diagnosticKind.ToString()));
        }

        protected override void GetSampleAsync(MediaStreamType mediaStreamType)
        {
            // Does not report a sample itself; the result arrives later through _OnNewSample.
            _storageReader.GenerateSamples();
        }

        protected override void OpenMediaAsync()
        {
            _tracer.Debug(_id, 5, "OpenMediaAsync", String.Format("MediaStream has {0} attributes, {1} descriptions",
                _sourceHandler.MediaStreamAttributes.Count,
                _sourceHandler.MediaStreamDescriptions.Count));
            // Depends on _sourceHandler having been set by an earlier stream-descriptions event.
            base.ReportOpenMediaCompleted(_sourceHandler.MediaStreamAttributes,
                _sourceHandler.MediaStreamDescriptions);
        }

        protected override void SeekAsync(long seekToTime)
        {
            // Reports completion at once with the requested time; the reader is not repositioned
            // here.
            base.ReportSeekCompleted(seekToTime);
        }

        protected override void SwitchMediaStreamAsync(MediaStreamDescription mediaStreamDescription)
        {
            _tracer.Debug(_id, 5, "SwitchMediaStreamAsync", "Description=" + mediaStreamDescription);
        }

        public MediaSampleQueue[] Queues
        {
            get
            {
                // Exposes the reader's single queue as a one-element array.
                MediaSampleQueue[] result = new MediaSampleQueue[]
                {
                    _storageReader.Queue
                };
                return result;
            }
        }

        public bool IsRawBuffer
        {
            get { return _isRawBuffer; }
        }

        public byte[] RawBuffer { get; private set; }

        void _OnNewSample(MediaSample sample)
        {
            MediaStreamSample streamSample = null;
            try
            {
                // A null result, such as VideoH264 returns for a negative timestamp, is still
                // reported below.
                streamSample = _sourceHandler.Sample(sample.Sample, sample.FrameData, _streamPrivateData, sample.IsFirst);
                Interlocked.Exchange(ref _lastSampleStart, (long)sample.Sample.Start);
            }
            catch (Exception ex)
            {
                // The failure is traced with this source's id and rethrown to the caller.
                // ReportGetSampleCompleted is therefore skipped, and LastSampleStart keeps its
                // previous value.
                _tracer.Debug(_id, 5, "_OnNewSample", "Failed to create media sample: " + ex.Message);
                throw;
            }
            base.ReportGetSampleCompleted(streamSample);
        }

        void _OnBufferingProgress(double progress)
        {
            base.ReportGetSampleProgress(progress);
        }

        void HandleStreamDescriptionsEvent(object sender, StreamDescriptionsEventArgs e)
        {
            // Only the first event creates a handler and later descriptions are ignored; an empty
            // list leaves the handler unset.
            if (_sourceHandler == null)
            {
                if (e.Descriptions.Count >= 1)
                {
                    // source handler will interpret the _streamPrivateData
                    _streamPrivateData = e.Descriptions[0].PrivateData;

                    _sourceHandler = _sourceHandlerFactory.Create(e.Descriptions[0].Primary, e.Descriptions[0].Secondary, _streamPrivateData);

                    if ( e.Descriptions[0].Secondary == dramevanWorkerManager.Media.MediaTypes.guidMediaSubType_VideoMJPEG )
                    {
                        // MJPEG samples pass through the handler's pre-process, post-process and
                        // flush functions on the reader's queue. The cast holds because the
                        // factory returns an MJPEG handler for this subtype.
                        _isRawBuffer = true;

                        Handlers.MJPEG mjpeg = (Handlers.MJPEG)this._sourceHandler;

                        _storageReader.Queue.SetProcessFn(
                            mjpeg._OnPreProcess, mjpeg._OnPostProcess, mjpeg._OnFlush);
                    }
                }
            }
        }

        void HandleDiscontinuityEvent(object sender, DiscontinuityEventArgs e)
        {
            _tracer.Debug(_id, 5, "HandleDiscontinuityEvent",
                            "OnDiscontinuity fired for " + _sourceHandler.Type.ToString() + ": " + e.Time.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // The event is raised only when there are subscribers and only for non-negative
            // converted times. The trace above requires _sourceHandler to be set.
            if (eOnDiscontinuity != null)
            {
                long adjustedTime = Helpers.TimeHelper.ConvertToSilverlightVideoTimeStamp(e.Time);
                if (adjustedTime >= 0)
                    eOnDiscontinuity(_sourceHandler.Type, adjustedTime);
            }
        }
    }
}
