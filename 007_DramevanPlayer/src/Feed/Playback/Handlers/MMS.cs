/*
 * Describes a single RGBA video stream, sized from private data when it parses and 1280x720
 * otherwise, and wraps stored frames as timestamped samples. A separate decode path runs through
 * _OnPreProcess, a single pool worker (_Decoder), and _OnPostProcess. These share the sample
 * queue, the count of decoded frames not yet consumed, and the last good frame under lock(this).
 * Samples the worker does not reach in time receive the last decoded frame. Output buffers come
 * from a small pool that MMS samples refill from their finalizer once SetRecycle has given them an
 * owner.
 */
using System;
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using System.Threading;

namespace DramevanPlayer.Feed.Playback.Handlers
{
    /// <summary>
    /// Once SetRecycle has set an owner, its finalizer hands the buffer back to that MJPEG's pool.
    /// </summary>
    public class MMS : MediaStreamSample
    {
        public MMS(MediaStreamDescription mediaStreamDescription, Stream stream, long offset, long count, long timestamp,
            IDictionary<MediaSampleAttributeKeys, string> attributes)
            : base(mediaStreamDescription, stream, offset, count, timestamp, attributes)
        {
        }
        public MMS(MediaStreamDescription mediaStreamDescription, Stream stream, long offset, long count, long timestamp, long duration,
            IDictionary<MediaSampleAttributeKeys, string> attributes)
            : base(mediaStreamDescription, stream, offset, count, timestamp, duration, attributes)
        {
        }
        protected MJPEG _parent;
        protected byte[] _buffer;

        public void SetRecycle(MJPEG parent, byte[] buffer)
        {
            _parent = parent;
            _buffer = buffer;
        }
        /// <summary>
        /// Runs only when the garbage collector finalizes the sample, so buffers return at
        /// collection time rather than when playback is done with them.
        /// </summary>
        ~MMS()
        {
            if (null != _parent)
                _parent.Recycle(_buffer);
        }
    }
    public class MJPEG : IMediaSourceHandler
    {
        /// <summary>
        /// The worker stops once more than 3 decoded frames are unconsumed, that is at 4.
        /// </summary>
        protected const int cMaxFrames = 3;
        /// <summary>
        /// Shared by every sample created in Sample, which carries no per-sample attributes.
        /// </summary>
        private static Dictionary<MediaSampleAttributeKeys, string> _emptyDictionary
            = new Dictionary<MediaSampleAttributeKeys, string>();

        private MediaStreamDescription _mediaStreamDescription;
        private Dictionary<MediaSourceAttributesKeys, string> _mediaStreamAttributes = new Dictionary<MediaSourceAttributesKeys, string>();

        public List<MediaStreamDescription> MediaStreamDescriptions
        {
            get
            {
                // Builds a new one-element list on each call.
                return new[] { _mediaStreamDescription }.ToList();
            }
        }
        public Dictionary<MediaSourceAttributesKeys, string> MediaStreamAttributes
        {
            get
            {
                return _mediaStreamAttributes;
            }
        }
        public MediaStreamType Type
        {
            get { return _type; }
        }

        private MediaStreamType _type = MediaStreamType.Video;

        private Imaging.Decoder.IDecoder _nativedecoder;
        /// <summary>
        /// _pool holds reusable output buffers under its own lock; _samples holds samples awaiting
        /// decode under lock(this).
        /// </summary>
        protected Queue<byte[]> _pool = new Queue<byte[]>();
        protected Queue<MediaSample> _samples = new Queue<MediaSample>();

        /// <summary>
        /// Defaults used without private data; each frame buffer is 1280*720*4 = 3,686,400 bytes.
        /// </summary>
        private uint _width  = 1280;
        private uint _height = 720; //keep around for creating new outputs

        public MJPEG(byte[] privateData)
        {
            InitializePrivateData(privateData);
            InitializeBase();
        }
        public MJPEG()
        {
            InitializeBase();
        }
        /// <summary>
        /// Tries the DeviceMediaType format first and falls back to the legacy decoder on any
        /// exception; null keeps the defaults.
        /// </summary>
        protected void InitializePrivateData(byte[] privateData)
        {
            if (null == privateData) return;
            try
            {
                DirectoryLib.Model.DeviceMediaType mt = new DirectoryLib.Model.DeviceMediaType(privateData);
                _width = mt.FrameSize.Width;
                _height = mt.FrameSize.Height;
            }
            catch (Exception)
            {
                Size frameSize = Utilities.PMLegacyPrivateDataDecoder.ParsePatientMonitorPrivateData(privateData);
                _width = (uint)frameSize.Width;
                _height = (uint)frameSize.Height;
            }
        }
        protected void InitializeBase()
        {
            // _lastFrame starts as a blank full-size buffer, so there is a frame to hand out
            // before any decode succeeds.
            _nativedecoder = global::Imaging.Decoder.DecoderFactory.Create();
            _fnDecoder = _Decoder;
            //generate a default empty frame
            _lastFrame = new byte[_width * _height * 4];
            Dictionary<MediaStreamAttributeKeys, string> streamAttributes =
                new Dictionary<MediaStreamAttributeKeys, string>();
            streamAttributes[MediaStreamAttributeKeys.VideoFourCC] = "RGBA";
            streamAttributes[MediaStreamAttributeKeys.Height] = _height.ToString();
            streamAttributes[MediaStreamAttributeKeys.Width] = _width.ToString();

            _mediaStreamDescription = new MediaStreamDescription(Type, streamAttributes);

            _mediaStreamAttributes = new Dictionary<MediaSourceAttributesKeys, string>();
            // Duration is 10,000,000 seconds written as ticks, and seeking is reported as allowed.
            _mediaStreamAttributes[MediaSourceAttributesKeys.Duration] = TimeSpan.FromSeconds(10000000).Ticks.ToString();
            _mediaStreamAttributes[MediaSourceAttributesKeys.CanSeek] = true.ToString();

            ManualResetEvent decoderevent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Converts sample.Start to the player timestamp and wraps all of frameData in a
        /// MemoryStream; no recycling owner is set here.
        /// </summary>
        public MediaStreamSample Sample(Dramevan.Storage.Sample sample, byte[] frameData, byte[] privateData, bool isFirst)
        {
            Int64 timestamp = DramevanPlayer.Helpers.TimeHelper.ConvertToSilverlightVideoTimeStamp((Int64)sample.Start);

            if (null == frameData)
                System.Diagnostics.Debugger.Break();
            MediaStreamSample mediaSample = new MMS(_mediaStreamDescription, new MemoryStream(frameData), 
                0, frameData.Length, timestamp, _emptyDictionary);

            return mediaSample;
        }

        public void Recycle(byte[] buffer)
        {
            lock (_pool)
            {
                // The pool takes a buffer only while holding 10 or fewer, so it never exceeds 11.
                if(_pool.Count > 10)
                    return; //drop excess storage and allow to reclaim
                _pool.Enqueue(buffer);
            }
        }

        protected byte[] _Alloc()
        {
            lock (_pool)
            {
                if (0 < _pool.Count)
                    return _pool.Dequeue();
            }
            return new byte[_width * _height * 4];
        }

        /// <summary>
        /// Dequeues under the lock, decodes outside it so the pre and post steps are not blocked,
        /// and publishes the result under the lock again.
        /// </summary>
        public void _Decoder(object state)
        {
            MediaSample sample = null;
            byte[] frameData = null;
            while (true)
            {
                lock (this)
                {
                    if (0 == _samples.Count)
                    {
                        _busy = false;
                        break;
                    }
                    sample = _samples.Dequeue();
                    if (!sample.IsReady)
                        frameData = sample.FrameData;
                }
                byte[] output = null;
                try
                {
                    // Null or empty frame data is not decoded; the sample then receives the
                    // previous _lastFrame.
                    if (frameData != null && frameData.Length != 0)
                    {
                        output = _Alloc();
                        _nativedecoder.Decode(frameData, output);
                    }
                }
                catch (Exception ex)
                {
                    // A failed decode leaves _lastFrame unchanged, so the sample repeats the
                    // previous picture.
                    output = null;
                    DramevanPlayer.Helpers.LoggerManager.LogException(ex);
                }
                lock (this)
                {
                    if (null != output)
                        _lastFrame = output;
                    // Only samples that _OnPostProcess has not already filled raise _cFrames.
                    if (!sample.IsReady)
                    {
                        ++_cFrames;
                        sample.FrameData = _lastFrame;
                        sample.IsReady = true;
                    }
                    // The worker exits when the queue is empty or too many frames are waiting;
                    // _LockedCheckWorker restarts it later.
                    if (0 == _samples.Count || cMaxFrames < _cFrames)
                    {
                        _busy = false;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Must be called while holding lock(this); _busy keeps at most one worker queued or
        /// running.
        /// </summary>
        protected void _LockedCheckWorker()
        {
            if (_busy) return;
            //max decoder through..  lock _samples.Count alone
            if (cMaxFrames < _cFrames) return;
            _busy = true;
            ThreadPool.QueueUserWorkItem(_fnDecoder);
        }

        /// <summary>
        /// Marked not ready before queuing so the worker will decode it.
        /// </summary>
        public MediaSample _OnPreProcess(MediaSample sample)
        {
            sample.IsReady = false;
            lock (this)
            {
                _samples.Enqueue(sample);
                _LockedCheckWorker();
            }
            return sample;
        }
        /// <summary>
        /// A sample the worker never reached is removed from the head and given the last frame. A
        /// decoded one lowers _cFrames; for example 4 pending drops to 3, and the worker restarts.
        /// </summary>
        public MediaSample _OnPostProcess(MediaSample sample)
        {
            lock (this)
            {
            //check to see if we skipped this frame
                if (0 < _samples.Count && sample == _samples.Peek()) _samples.Dequeue();
                if (!sample.IsReady)
                {
                    sample.FrameData = _lastFrame;
                    sample.IsReady = true;
                }
                else
                {
                    --_cFrames;
                }
                _LockedCheckWorker();
            }
            return sample;
        }

        protected Boolean _busy = false;
        protected Int32 _cFrames = 0;

        /// <summary>
        /// Resets the queue and count only; samples already handed out keep their frame data, and a
        /// running worker exits once it finds the queue empty.
        /// </summary>
        public void _OnFlush()
        {
            lock (this)
            {
                _cFrames = 0;
                _samples.Clear();
            }
        }

        /// <summary>
        /// Latest decoded output, handed to samples by reference, so several samples can share one
        /// buffer.
        /// </summary>
        private byte[] _lastFrame;
        protected WaitCallback _fnDecoder;

    }
}
