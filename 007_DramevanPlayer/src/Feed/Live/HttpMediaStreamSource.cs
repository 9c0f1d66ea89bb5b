/*
 * Feeds a MediaStreamSource from a live HTTP connection. BeginOpen stores the source URI, sends a
 * start request carrying the reader id, and keeps the pending AsyncResult until an open-media
 * message arrives. _OnMessage routes each reader message by command. The open message is parsed
 * into a stream description, a queue and source attributes that OpenMediaAsync later reports.
 * Video and audio samples are re-timed against a timestamp base held in static fields shared by
 * all instances, then enqueued. MJPEG frames are decoded onto LiveImage on the UI dispatcher
 * instead, and the reader thread blocks until that finishes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dramevan.Utilities;
using System.Windows.Browser;
using System.Text;
using DramevanPlayer.Helpers;
using DramevanPlayer.Feed.Audio;
using dramevanWorkerManager.Media;
using System.ServiceModel;
using DramevanPlayer.Services;
using Dramevan.Storage;
using DramevanPlayer.Utilities;
using DirectoryLib.Model;

namespace DramevanPlayer.Feed.Live
{
    /// <summary>
    /// Media stream source that receives live audio and video samples from a web server and queues them for playback.
    /// MJPEG frames are not queued; they are decoded into the live image instead.
    /// </summary>
    public class HttpMediaStreamSource : MediaStreamSource
    {
        #region Variables

        /// <summary>
        /// Delegate types used to marshal a frame stream onto the UI dispatcher; instances are
        /// cached in _dUiAction and _dUiActionReset so BeginInvoke receives a typed delegate.
        /// </summary>
        protected delegate void tUiAction(MemoryStream stream);
        protected delegate void tUiActionReset(MemoryStream stream);

        /// <summary>
        /// Shared by every instance: the server timestamp that maps to sample time zero; -1 means
        /// not yet set, and _OnClosed puts it back to -1.
        /// </summary>
        private static long _baseTimeStamp = -1;
        /// <summary>
        /// Shared counter; CreateSample_Offsets gives each instance the next value the first time
        /// that instance builds a sample.
        /// </summary>
        private static long _streamCounter = 0;
        /// <summary>
        /// Read and written only through HasAudio, whose setter can turn it on but never off.
        /// </summary>
        private static bool _hasAudio = false;

        /// <summary>
        /// Shared empty attribute dictionary passed to every MediaStreamSample built here.
        /// </summary>
        protected static Dictionary<MediaSampleAttributeKeys, string> _emptyDict = new Dictionary<MediaSampleAttributeKeys, string>();

        /// <summary>
        /// Reader for the live connection; replaced by _OnClosed on reconnect and set to null by
        /// Close.
        /// </summary>
        protected AsyncReader _read = null;
        /// <summary>
        /// Source-level attributes (duration, CanSeek) built by _ReportOpenMediaCompleted;
        /// OpenMediaAsync reports only once this is non-null.
        /// </summary>
        protected IDictionary<MediaSourceAttributesKeys, string> _mediaStreamAttributes;

        // Media format type sent to MediaStreamSource
        protected Guid _primaryType;
        /// <summary>
        /// Compared by _ReportSample with the MJPEG subtype to choose between decoding a frame and
        /// queuing a sample.
        /// </summary>
        protected Guid _secondaryType;

        /// <summary>
        /// Created only for MJPEG streams.
        /// </summary>
        protected Imaging.Decoder.IDecoder _decoder;

        /// <summary>
        /// Pending result of BeginOpen; the first open-media message completes and clears it, and a
        /// failed request completes it with the exception.
        /// </summary>
        protected AsyncResult _arOpened = null;

        public DramevanPlayer.Utilities.DebugLog debugLog = new DramevanPlayer.Utilities.DebugLog("HttpMediaStreamSource");

        /// <summary>
        /// Server timestamp of this instance's first accepted sample; while it is -1 the next
        /// accepted sample is treated as the first.
        /// </summary>
        private long _firstFrameServerTimeStamp = -1;
        /// <summary>
        /// Offset of the first accepted sample from the shared base, carried into later samples.
        /// Example: base 1,000,000 and first frame 1,200,000 give 200,000; a later frame at
        /// 1,500,000 then gets 1,500,000 - 1,200,000 + 200,000 = 500,000.
        /// </summary>
        private long _frameOffset;
        private long _thisStreamNumber;
        /// <summary>
        /// Average bytes per second of the audio wave format, used to convert audio byte counts
        /// into 100-ns ticks.
        /// </summary>
        private int _avgBytesSec;

        /// <summary>
        /// Target image for MJPEG frames; Render raises eRender only while it is set.
        /// </summary>
        private BitmapImage _liveImage;

        #region frame processing
        private long _newFrameTimeStamp = 0;//used by the playback context to display time
        private long _frameCounter = 0;//used by the playback context to calculate stream bit rate
        #endregion frame processing

        #region events
        public long NewFrameTimeStamp { get { return _newFrameTimeStamp; } }
        #endregion events

        /// <summary>
        /// Indexed by (int)MediaStreamType, so each slot holds the description, queue or private
        /// data of one stream type; only the slot of the negotiated type is filled.
        /// </summary>
        protected MediaStreamDescription[] _descriptions = new MediaStreamDescription[3];
        protected MediaStreamQueue[] _queues = new MediaStreamQueue[3];
        protected byte[][] _privateDatas = new byte[3][];
        #endregion Variables

        /// <summary>
        /// Signalled by the UI-thread actions, so the WaitOne in _uiSync and _uiSyncReset returns
        /// only after the image source has been set.
        /// </summary>
        protected AutoResetEvent _event = new AutoResetEvent(false);
        /// <summary>
        /// MJPEG render mark: DecodeMJPEG sets it to 1, and the handler it adds to eRender sets it
        /// back to 0.
        /// </summary>
        private int _dirty;
        protected tUiAction _dUiAction;
        protected tUiActionReset _dUiActionReset;

        /// <summary>
        /// Hooks the reader's closed and message events before any request can be issued.
        /// </summary>
        public HttpMediaStreamSource()
        {
            _dirty = 0;
            _read = new AsyncReader();
            _read.eClosed += new AsyncReader.OnClosed(_OnClosed);
            _read.eMessage += new AsyncReader.OnMessage(_OnMessage);
        }

        /// <summary>
        /// Runs when the reader closes. It resets the shared timestamp base and stream counter,
        /// then detaches and drops the old reader. If the close carried no exception or an
        /// ArgumentOutOfRangeException, it attaches a fresh reader and reconnects. Any other
        /// exception leaves _read null.
        /// </summary>
        protected void _OnClosed(Exception exception)
        {
            _baseTimeStamp = -1;
            _streamCounter = 0;
            if (_read != null)
            {
                _read.eClosed -= new AsyncReader.OnClosed(_OnClosed);
                _read.eMessage -= new AsyncReader.OnMessage(_OnMessage);
                _read = null;
            }
            if (exception != null && typeof(ArgumentOutOfRangeException) != exception.GetType())
            {
                return;
            }
            _read = new AsyncReader();
            _read.eClosed += new AsyncReader.OnClosed(_OnClosed);
            _read.eMessage += new AsyncReader.OnMessage(_OnMessage);

            _Reconnect();
        }

        /// <summary>
        /// Sends a new start request for Source using the current reader's id; any failure is
        /// reported and logged, not thrown.
        /// </summary>
        public void _Reconnect()
        {
            try
            {
                LoggerManager.Log("Reconnecting to web server.");
                // Source already carries a query string, so parameters are appended with '&'; the
                // same form is used by BeginOpen and, with action=stop, by Close.
                Uri uri = new Uri(Source + "&action=start&id=" + System.Uri.EscapeUriString(_read.Id.ToString()));
                _read.BeginRequest(uri, _BeginRequest_Complete, null);
            }
            catch (Exception ex)
            {
                Dramevan.Utilities.Application.IgnoredException(ex);
                App.LogToServer(ex);
            }
        }

        public event Action eRender;

        /// <summary>
        /// Raises eRender once and then clears it, so each handler added by DecodeMJPEG runs for a
        /// single render; nothing happens while LiveImage is null.
        /// </summary>
        public void Render()
        {
            if (_liveImage != null)
            {
                if (eRender == null)
                    return;

                // Copied and cleared before invoking, so handlers added during the call wait for
                // the next Render.
                Action handlers = eRender;
                eRender = null;
                handlers();
            }
        }

        /// <summary>
        /// Dispatches one reader message by command. Error and reset notifications are raised on
        /// the UI dispatcher, while no-op and script messages have no effect. Exceptions are
        /// reported and logged, and the method returns true in every case.
        /// </summary>
        protected bool _OnMessage(Message msg, Guid readerId)
        {
            try
            {
                switch ((LiveCommands)msg.Command)
                {
                    case LiveCommands.ReportOpenMediaCompleted:
                        _ReportOpenMediaCompleted(msg);
                        break;
                    case LiveCommands.ReportVideoSample:
                        _ReportSample(MediaStreamType.Video, msg);
                        break;
                    case LiveCommands.ReportAudioSample:
                        _ReportSample(MediaStreamType.Audio, msg);
                        break;
                    case LiveCommands.ReportErrorMessage:
                        Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            // The error message payload is UTF-8 text.
                            eOnErrorMessage(Encoding.UTF8.GetString(msg.Payload, 0, msg.Payload.Length));
                        });
                        break;
                    case LiveCommands.ReportResetVideoSource:
                        Deployment.Current.Dispatcher.BeginInvoke(() => {eOnResetMessage();});
                        break;
                    case LiveCommands.ReportNoop:
                        _ReportNoop(msg);
                        break;
                    case LiveCommands.ReportScriptSample:
                        break;
                }
            }
            catch (Exception e)
            {
                Dramevan.Utilities.Application.UnhandledException(e);
                App.LogToServer(e);
            }
            return true;
        }

        #region Live
        /// <summary>
        /// Ignored unless a BeginOpen is pending. The payload is 16 bytes of media-type GUID, 16
        /// bytes of subtype GUID, then private data.
        /// </summary>
        protected void _ReportOpenMediaCompleted(Message msg)
        {
            if (_arOpened == null)
            {
                return;
            }

            try
            {
                _MediaStreamDescription primaryFormat = null;
                Dictionary<MediaSourceAttributesKeys, string> mediaAttributes = null;

                byte[] privateData;

                using (MemoryStream mmsx = new MemoryStream(msg.Payload))
                {
                    long offset = 0;
                    // First 16 bytes is MediaType
                    _primaryType = new Guid(mmsx.ReadBytes(ref offset, 16));
                    // Next 16 bytes is MediaSubType
                    _secondaryType = new Guid(mmsx.ReadBytes(ref offset, 16));
                    // The rest is the private data
                    privateData = mmsx.ReadBytes(ref offset, msg.Payload.Length - (int)offset);
                }

                // Default duration time to 5 days.
                // We need a smoothstreaming like UX, and 5 days is but a second to eternity.
                string durationtime = TimeSpan.FromDays(5).Ticks.ToString(CultureInfo.InvariantCulture);

                // For video, H264 keeps the private data with its description. MJPEG creates a
                // decoder and a live image, reading the private data first as a DeviceMediaType
                // and, if that throws, with the legacy decoder.
                if (_primaryType == MediaTypes.guidMediaType_Video)
                {
                    if (_secondaryType == MediaTypes.guidMediaSubType_H264)
                    {
                        // H264
                        Dictionary<MediaStreamAttributeKeys, string> streamAttributes =
                            new Dictionary<MediaStreamAttributeKeys, string>();
                        streamAttributes[MediaStreamAttributeKeys.VideoFourCC] = "H264";

                        primaryFormat = new _MediaStreamDescription
                        {
                            MediaAttributes = streamAttributes,
                            Type = MediaStreamType.Video,
                            privateData = privateData
                        };
                    }
                    else if (_secondaryType == MediaTypes.guidMediaSubType_VideoMJPEG)
                    {
                        //JPEG
                        _decoder = Imaging.Decoder.DecoderFactory.Create();


                        try
                        {
                            var dt = new DeviceMediaType(privateData);
                            SetLiveImageSize((int)dt.FrameSize.Width, (int)dt.FrameSize.Height);
                        }
                        catch (Exception)
                        {
                            var sz = DramevanPlayer.Feed.Utilities.PMLegacyPrivateDataDecoder.ParsePatientMonitorPrivateData(privateData);
                            SetLiveImageSize((int)sz.Width, (int)sz.Height);
                        }

                        Dictionary<MediaStreamAttributeKeys, string> streamAttributes =
                            new Dictionary<MediaStreamAttributeKeys, string>();
                        streamAttributes[MediaStreamAttributeKeys.VideoFourCC] = "RGBA"; //32 bit BGRA
                        primaryFormat = new _MediaStreamDescription
                        {
                            Type = MediaStreamType.Video,
                            MediaAttributes = streamAttributes
                        };
                    }

                    // Both video subtypes share these source attributes; any other video subtype
                    // leaves primaryFormat null and reaches the NotSupportedException below.
                    mediaAttributes = new Dictionary<MediaSourceAttributesKeys, string>();
                    mediaAttributes[MediaSourceAttributesKeys.Duration] = durationtime;
                    mediaAttributes[MediaSourceAttributesKeys.CanSeek] = true.ToString();
                }
                // For audio, the private data is first parsed as a DeviceMediaType with a
                // validated wave format, and the codec private data becomes its hex string. If
                // parsing or validation throws, the error is logged and the raw data is read as a
                // WaveFormatEx. A non-PCM subtype that parses still leaves primaryFormat null.
                if (_primaryType == MediaTypes.guidMediaType_Audio)
                {
                    //AUDIO
                    var validWaveFormat = false;
                    try
                    {
                        var dt = new DeviceMediaType(privateData);
                        dt.WaveFormat.ValidateWaveFormat();
                        _avgBytesSec = dt.WaveFormat.AvgBytesPerSec;
                        Dictionary<MediaStreamAttributeKeys, string> streamAttributes =
                                new Dictionary<MediaStreamAttributeKeys, string>();
                        if (_secondaryType == MediaTypes.guidMediaSubType_PCMAudio)
                        {
                            debugLog.WriteLine("Audioformat: " + dt.WaveFormat.ToString().Replace("\r\n", "; "));
                            streamAttributes[MediaStreamAttributeKeys.CodecPrivateData] = dt.WaveFormat.ToHexString();

                            primaryFormat = new _MediaStreamDescription
                            {
                                MediaAttributes = streamAttributes,
                                Type = MediaStreamType.Audio,
                                privateData = privateData
                            };
                        }
                        validWaveFormat = true;
                    }
                    catch (Exception ex)
                    {
                        App.LogToServer(ex);
                    }

                    // The fallback sits outside the inner try, so a failure here reaches the outer
                    // catch and completes the open with that exception.
                    if (!validWaveFormat)
                    {
                        //try the old way
                        WaveFormatEx wfx = new WaveFormatEx();
                        wfx.SetFromByteArray(privateData);
                        _avgBytesSec = wfx.AvgBytesPerSec;
                        wfx.ValidateWaveFormat();
                        debugLog.WriteLine("Audioformat: " + wfx.ToString().Replace("\r\n", "; "));
                        Dictionary<MediaStreamAttributeKeys, string> streamAttributes =
                            new Dictionary<MediaStreamAttributeKeys, string>();
                        streamAttributes[MediaStreamAttributeKeys.CodecPrivateData] = wfx.ToHexString();

                        primaryFormat = new _MediaStreamDescription
                        {
                            MediaAttributes = streamAttributes,
                            Type = MediaStreamType.Audio,
                            privateData = privateData
                        };
                    }

                    mediaAttributes = new Dictionary<MediaSourceAttributesKeys, string>();
                    mediaAttributes[MediaSourceAttributesKeys.Duration] = durationtime;
                    mediaAttributes[MediaSourceAttributesKeys.CanSeek] = true.ToString();
                }

                if (primaryFormat == null)
                {
                    throw new NotSupportedException("The primary format type " + _primaryType.ToString() +
                        " and secondaryformat type " + _secondaryType.ToString() + "is not supported");
                }
                var mediaStreamDescriptions = new List<_MediaStreamDescription> { primaryFormat };

                _mediaStreamAttributes = mediaAttributes;

                // A single description is built here; its type selects the array slot, and its
                // queue is given ReportGetSampleCompleted and ReportGetSampleProgress as
                // callbacks.
                foreach (_MediaStreamDescription description in mediaStreamDescriptions)
                {
                    int index = (int)description.Type;
                    _descriptions[index] = description.Convert();
                    _queues[index] = new MediaStreamQueue(description.Type, ReportGetSampleCompleted, ReportGetSampleProgress);
                    _privateDatas[index] = description.privateData;
                }

                // Success and failure both complete the pending result, so a BeginOpen caller is
                // never left waiting once the open message arrives.
                _arOpened.Complete();
            }
            catch (Exception ex)
            {
                App.LogToServer(ex);
                _arOpened.Complete(ex);
            }
            // Cleared in both cases, so later open-media messages are ignored.
            _arOpened = null;
        }

        /// <summary>
        /// Creates the BitmapImage on the UI dispatcher and blocks the caller until it exists;
        /// called from the UI thread itself, the wait would never end.
        /// </summary>
        private void SetLiveImageSize(int width, int height)
        {
            ManualResetEvent ev = new ManualResetEvent(false);
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                _liveImage = new BitmapImage();
                ev.Set();
            });
            ev.WaitOne();
        }

        protected void _ReportNoop(Message msg)
        {
            // do nothing
        }

        /// <summary>
        /// Audio and video both go through CreateSample_Offsets; any other type throws.
        /// </summary>
        protected MediaStreamSample _ReadSample(MediaStreamType type, byte[] buffer)
        {
            switch (type)
            {
                case MediaStreamType.Audio:
                case MediaStreamType.Video:
                    return CreateSample_Offsets(type, buffer);
                default:
                    throw new NotSupportedException("MediaStreamType " + type.ToString() + " is not supported.");
            }
            // If the perfomance is not good, we need to do the decode here and then send it to _queue
        }

        /// <summary>
        /// Creates sample based on audio or video offset
        /// </summary>
        private MediaStreamSample CreateSample_Offsets(MediaStreamType type, byte[] buffer)
        {
            // The first sample this instance builds takes the next shared stream number.
            if (_thisStreamNumber == 0)
            {
                _thisStreamNumber = ++_streamCounter;
            }

            // Counted before any validation, so frames dropped below are included.
            _frameCounter++;
            var ms = new MemoryStream(buffer);
            long offset = 0;
            // The header is 24 bytes: frame length (8), server timestamp (8), key-frame flag (4),
            // discontinuity flag (4), decoded by BitConverter in the machine's byte order.
            var frameLen = BitConverter.ToInt64(ms.ReadBytes(ref offset, 8), 0);
            var timestamp = BitConverter.ToInt64(ms.ReadBytes(ref offset, 8), 0);
            var isKeyFrame = BitConverter.ToInt32(ms.ReadBytes(ref offset, 4), 0);
            var isDiscontinuity = BitConverter.ToInt32(ms.ReadBytes(ref offset, 4), 0);

            if (frameLen < 0 || frameLen > buffer.Length - offset)
            {
                //Frame length does not fit the received payload.
                return null;
            }

            if (_firstFrameServerTimeStamp == -1 && type == MediaStreamType.Video && isKeyFrame == 0)
            {
                //Wait for first key frame.
                return null;
            }

            // Set before the base and first-frame checks, so NewFrameTimeStamp also follows frames
            // dropped by them.
            _newFrameTimeStamp = timestamp;

            // The first sample of any instance since the last reset fixes the shared base.
            if (_baseTimeStamp == -1)
            {
                _baseTimeStamp = timestamp;
            }

            long sampleTimeStamp;
            var isFirstFrame = _firstFrameServerTimeStamp == -1;
            if (isFirstFrame)
            {
                //Drop Video_NextSes frames with smaller timestamp than Audio_FirstSes
                if (type == MediaStreamType.Video && timestamp < _baseTimeStamp)
                {
                    return null;
                }
                //Drop Audio_NextSes frames with smaller timestamp than Video_PrevSes
                if (type == MediaStreamType.Audio)
                {
                    // End time of the audio frame: its timestamp plus frameLen bytes converted to
                    // ticks. Example: 48,000 bytes at 192,000 bytes/s add 2,500,000 ticks (0.25
                    // s). With _avgBytesSec 0 the result is 0, so the frame is dropped whenever
                    // the base is positive.
                    var mediaLen = _avgBytesSec == 0 ? 0 : timestamp + frameLen * 10000000 / _avgBytesSec;
                    if (mediaLen < _baseTimeStamp)
                    {
                        return null;
                    }
                }

                //This is first frame in session
                _firstFrameServerTimeStamp = timestamp;
                // Negative when this audio starts before the base; the audio branch below treats
                // that gap as leading silence.
                _frameOffset = timestamp - _baseTimeStamp;
                sampleTimeStamp = _frameOffset;
            }
            else
            {
                sampleTimeStamp = timestamp - _firstFrameServerTimeStamp + _frameOffset;
            }

            long dataoffset;
            Stream dataStream;

            if (isFirstFrame)
            {
                // The first video frame is copied into its own stream, so its data starts at
                // offset 0.
                if (type == MediaStreamType.Video)
                {
                    //SPS and PPS is in private stream. (avcC of H264 session negotiation)
                    byte[] data = new byte[frameLen];
                    ms.Read(data, 0, (int)frameLen);
                    
                    dataStream = new MemoryStream(data);
                    dataoffset = 0;
                }
                else if (type == MediaStreamType.Audio)
                {
                    dataStream = ms;
                    dataoffset = offset;


                    if (_frameOffset < 0)
                    {
                        //silence at the beginning
                        long offsetSilence = -1 * (_frameOffset * _avgBytesSec) / 10000000;
                        if (frameLen > offsetSilence)
                        {
                            //more data than silence
                            dataoffset += offsetSilence;
                            frameLen -= offsetSilence;

                            //cut off silence at the start.
                            sampleTimeStamp = 0;
                        }
                    }
                }
                else
                {
                    dataStream = ms;
                    dataoffset = offset;
                }
            }
            else
            {
                dataStream = ms;
                dataoffset = offset;
            }

            var mediaStreamDescription = _descriptions[(int)type];

            // Except for the first video frame, samples point into the received buffer just past
            // the 24-byte header.
            return new MediaStreamSample(mediaStreamDescription,
                dataStream,
                dataoffset, frameLen,
                sampleTimeStamp,
                _emptyDict);
        }

        /// <summary>
        /// Variant of CreateSample_Offsets that reads the discontinuity flag before the key-frame
        /// flag and does not wait for a key frame. While HasAudio is set, only an audio sample may
        /// fix the shared base. It drops a first sample earlier than the base rather than trimming
        /// it.
        /// </summary>
        private MediaStreamSample CreateSample_Audio(MediaStreamType type, byte[] buffer)
        {
            var ms = new MemoryStream(buffer);
            long offset = 0;
            var frameLen = BitConverter.ToInt64(ms.ReadBytes(ref offset, 8), 0);
            var timestamp = BitConverter.ToInt64(ms.ReadBytes(ref offset, 8), 0);
            var isDiscontinuity = BitConverter.ToInt32(ms.ReadBytes(ref offset, 4), 0);
            var isKeyFrame = BitConverter.ToInt32(ms.ReadBytes(ref offset, 4), 0);

            if (frameLen < 0 || frameLen > buffer.Length - offset)
            {
                //Frame length does not fit the received payload.
                return null;
            }

            var isFirstFrame = _firstFrameServerTimeStamp == -1;

            _newFrameTimeStamp = timestamp;

            if (_baseTimeStamp == -1)
            {
                if (HasAudio)
                {
                    if (type == MediaStreamType.Audio)
                    {
                        _baseTimeStamp = timestamp;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    _baseTimeStamp = timestamp;
                }
            }
            long sampleTimeStamp;
            if (isFirstFrame)
            {
                _frameOffset = timestamp - _baseTimeStamp;
                // A first sample before the base is dropped; _firstFrameServerTimeStamp stays -1,
                // so the next sample is tried as the first.
                if (_frameOffset < 0)
                {
                    return null;
                }
                //This is first frame in session
                _firstFrameServerTimeStamp = timestamp;
                sampleTimeStamp = _frameOffset;
            }
            else
            {
                sampleTimeStamp = timestamp - _firstFrameServerTimeStamp + _frameOffset;
            }

            long dataoffset;
            Stream dataStream;

            if (isFirstFrame)
            {
                if (type == MediaStreamType.Video)
                {
                    //SPS and PPS is in private stream. (avcC of H264 session negotiation)
                    byte[] data = new byte[frameLen];
                    ms.Read(data, 0, (int)frameLen);

                    dataStream = new MemoryStream(data);
                    dataoffset = 0;
                }
                else
                {
                    dataStream = ms;
                    dataoffset = offset;
                }
            }
            else
            {
                dataStream = ms;
                dataoffset = offset;
            }

            var mediaStreamDescription = _descriptions[(int)type];

            return new MediaStreamSample(mediaStreamDescription,
                dataStream,
                dataoffset, frameLen,
                sampleTimeStamp,
                _emptyDict);
        }

        protected void _ResetVideoSource(Message msg)
        {
        }

        /// <summary>
        /// For an MJPEG stream every sample payload is decoded into LiveImage, whatever its type.
        /// Otherwise the sample is built and enqueued, and eOnDiscontinuity is raised on the reader
        /// thread when Enqueue returns 0.
        /// </summary>
        protected void _ReportSample(MediaStreamType type, Message msg)
        {
            if (_secondaryType == MediaTypes.guidMediaSubType_VideoMJPEG)
            {
                DecodeMJPEG(msg);
            }
            else
            {
                MediaStreamSample msSample = _ReadSample(type, msg.Payload);
                if (msSample != null)
                {
                    //if first sample in queue, fire a OnDiscontinuity event
                    if (_queues[(int)type].Enqueue(msSample) == 0)
                    {
                        eOnDiscontinuity(type, msSample.Timestamp);
                        debugLog.WriteLine("OnDiscontinuity fired for " + type.ToString() + ": " + msSample.Timestamp.ToString("G", CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        #region MJPEG
        /// <summary>
        /// Decodes the frame synchronously, then sets the render mark and adds a handler to eRender
        /// that clears it when Render next runs.
        /// </summary>
        private void DecodeMJPEG(Message msg)
        {
            Decode(msg);

            if (_dirty == 0 || _dirty == 1)
            {
                _dirty = 1;
                eRender += delegate
                {
                    _dirty = 0;
                };
            }
        }

        private byte[] GetImageData(Message msg)
        {
            // Skips the 24-byte sample header and returns the image bytes.
            return msg.Payload.Skip(24).Take(msg.Payload.Length - 24).ToArray();
        }

        private void Decode(Message msg)
        {
            // The first 24 bytes are the sample header; the rest is the JPEG data.
            var data = msg.Payload.Skip(24).Take(msg.Payload.Length - 24).ToArray();

            // The stream is disposed only after _uiSync returns, which is after the UI thread has
            // set it as the image source.
            using (var s = new MemoryStream(data))
            {
                _uiSync(s);
            }
        }

        /// <summary>
        /// Runs on the UI thread; decode errors are swallowed, and _event is set in finally so the
        /// waiting thread is always released.
        /// </summary>
        protected void _uiAction(MemoryStream stream)
        {
            try
            {
                LiveImage.SetSource(stream);
            }
            catch (Exception)
            {
            }
            finally
            {
                _event.Set();
            }
        }

        /// <summary>
        /// Queues _uiAction on the dispatcher and blocks until it signals _event; calling this on
        /// the UI thread would block it for good.
        /// </summary>
        protected void _uiSync(MemoryStream stream)
        {
            if (_dUiAction == null)
            {
                _dUiAction = _uiAction;
            }
            Deployment.Current.Dispatcher.BeginInvoke(_dUiAction, stream);
            _event.WaitOne();
        }

        /// <summary>
        /// Same as _uiAction but first calls Close, which takes the reader and sends the stop
        /// request.
        /// </summary>
        protected void _uiActionReset(MemoryStream stream)
        {
            try
            {
                Close();
                LiveImage.SetSource(stream);
            }
            catch (Exception)
            {
            }
            finally
            {
                _event.Set();
            }
        }

        protected void _uiSyncReset(MemoryStream stream)
        {
            if (_dUiActionReset == null)
            {
                _dUiActionReset = _uiActionReset;
            }
            Deployment.Current.Dispatcher.BeginInvoke(_dUiActionReset, stream);
            _event.WaitOne();
        }
        #endregion

        protected override void CloseMedia()
        {
            debugLog.WriteLine("CloseMedia");
        }

        protected override void GetDiagnosticAsync(MediaStreamSourceDiagnosticKind diagnosticKind)
        {
            debugLog.WriteLine("GetDiagnosticAsync");
        }

        /// <summary>
        /// Passes the request to the queue of this type, which was built with
        /// ReportGetSampleCompleted and ReportGetSampleProgress as its callbacks.
        /// </summary>
        protected override void GetSampleAsync(MediaStreamType mediaStreamType)
        {
            _queues[(int)mediaStreamType].Dequeue();
        }

        /// <summary>
        /// Reports the descriptions stored by _ReportOpenMediaCompleted; until the open message has
        /// set the attributes, nothing is reported, so the open must complete first.
        /// </summary>
        protected override void OpenMediaAsync()
        {
            debugLog.WriteLine("OpenMediaAsync");
            List<MediaStreamDescription> availableStreams = new List<MediaStreamDescription>();
            foreach (var item in _descriptions)
            {
                if (item != null)
                {
                    availableStreams.Add(item);
                }
            }

            if (_mediaStreamAttributes != null)
            {
                base.ReportOpenMediaCompleted(_mediaStreamAttributes, availableStreams);
            }
        }

        /// <summary>
        /// Completes every seek at once at the requested time without requesting data again.
        /// </summary>
        protected override void SeekAsync(long seekToTime)
        {
            debugLog.WriteLine("SeekAsync");
            base.ReportSeekCompleted(seekToTime);
        }

        protected override void SwitchMediaStreamAsync(MediaStreamDescription mediaStreamDescription)
        {
            debugLog.WriteLine("SwitchMediaStreamAsync");
        }

        public Uri Source { get; protected set; }

        public MediaStreamQueue[] Queues { get { return _queues; } }

        public BitmapImage LiveImage
        {
            get
            {
                return _liveImage;
            }
            set { _liveImage = value; }
        }

        public Guid MediaSourceSubType { get { return _secondaryType; } }

        /// <summary>
        /// Starts each queue that exists; before the open completes there are none.
        /// </summary>
        public void Play()
        {
            foreach (var queue in _queues)
            {
                if (queue != null)
                {
                    queue.Start();
                }
            }
        }

        /// <summary>
        /// An EndRequest failure completes a pending open with the exception, otherwise it is
        /// reported as unhandled; it is logged in both cases.
        /// </summary>
        protected void _BeginRequest_Complete(IAsyncResult result)
        {
            try
            {
                _read.EndRequest(result);
            }
            catch (Exception exception)
            {
                if (_arOpened != null)
                {
                    _arOpened.Complete(exception);
                }
                else
                {
                    Dramevan.Utilities.Application.UnhandledException(exception);
                }
                App.LogToServer(exception);
            }
        }

        /// <summary>
        /// Finishes the stop request sent by Close; the response is discarded and errors are only
        /// reported and logged.
        /// </summary>
        protected void _BeginClose_Complete(IAsyncResult result)
        {
            HttpWebRequest request = (HttpWebRequest)result.AsyncState;
            try
            {
                request.EndGetResponse(result);
            }
            catch (Exception exception)
            {
                Dramevan.Utilities.Application.IgnoredException(exception);
                App.LogToServer(exception);
            }
        }

        public Size SourceMediaSize { get; set; }

        public event tFnOnDiscontinuity eOnDiscontinuity;
        public event tFnOnErrorMessage eOnErrorMessage;
        public event tFnOnResetMessage eOnResetMessage;

        /// <summary>
        /// Stores the URI, keeps the result as the pending open and sends the start request. The
        /// result completes when the open-media message arrives or the request fails. If building
        /// or sending the request throws, the result is completed with that exception at once.
        /// </summary>
        public IAsyncResult BeginOpen(Uri uri, AsyncCallback callback, object state)
        {
            Source = uri;
            AsyncResult arResult = new AsyncResult(callback, state);
            _arOpened = arResult;

            try
            {
                
                Uri requestUri = new Uri(uri + "&action=start&id=" + System.Uri.EscapeUriString(_read.Id.ToString()));
                _read.BeginRequest(requestUri, _BeginRequest_Complete, arResult);
            }
            catch (Exception exception)
            {
                _arOpened = null;

                arResult.Complete(exception);
            }
            return arResult;
        }

        public void EndOpen(IAsyncResult result)
        {
            AsyncResult.GetResult(result);
        }

        /// <summary>
        /// Takes the reader under the lock, so concurrent Close calls send one stop. It marks the
        /// reader as aborting and sends a stop request carrying its id.
        /// </summary>
        public void Close()
        {
            AsyncReader read = null;
            lock (this)
            {
                read = _read;
                _read = null;
            }

            if (read != null)
            {
                read.IsAborting = true;
                Uri uri = new Uri(Source + "&action=stop&id=" + System.Uri.EscapeUriString(read.Id.ToString()));
                HttpWebRequest request = (HttpWebRequest)WebRequest.CreateHttp(uri);
                request.BeginGetResponse(_BeginClose_Complete, request);
            }
        }

        /// <summary>
        /// First non-null queue, which is the queue of the negotiated stream.
        /// </summary>
        public MediaStreamQueue Queue
        {
            get
            {
                if (_queues != null)
                {
                    foreach (var q in _queues)
                    {
                        if (q != null) return q;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the query text from the first "&amp;camera" (else "?camera") onward, without the
        /// separator. Example: "...?camera=3&amp;x=1" gives "camera=3&amp;x=1". With neither
        /// present it returns "Unknown".
        /// </summary>
        public string Name { get
        {
            string name = "Unknown";
            string address = Source.ToString();
            int posCam = address.IndexOf("&camera");
            if(posCam == -1)
                posCam = address.IndexOf("?camera");
            if (posCam >= 0)
            {
                name = address.Substring(posCam+1);
            }

            return name;
        }}

        /// <summary>
        /// Static and shared by all instances; setting false has no effect, so once true it stays
        /// true.
        /// </summary>
        public static bool HasAudio
        {
            get
            {
                return HttpMediaStreamSource._hasAudio;
            }
            set
            {
                if(value)
                    HttpMediaStreamSource._hasAudio = value;
            }
        }
        #endregion

        #region Delegates
        public delegate void tFnOnDiscontinuity(MediaStreamType type, long time);
        public delegate void tFnOnErrorMessage(string message);
        public delegate void tFnOnResetMessage();
        #endregion
    }
}
