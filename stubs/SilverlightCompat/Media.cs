// Stand-in for Silverlight's MediaStreamSource family (System.Windows.Media). WPF's MediaElement plays
// addresses only, so nothing renders these samples: the source keeps the last reported results so a
// sink (or a test) can read them.
using System.Collections.Generic;
using System.IO;

namespace System.Windows.Media
{
    /// <summary>
    /// Drives a MediaStreamSource subclass through the public Open, RequestSample, Seek and Close,
    /// which call its abstract handlers; the report methods keep the opened streams (numbered 0, 1,
    /// 2 in order), the last sample and the last error for readers to inspect.
    /// </summary>
    public enum MediaStreamType { Audio, Video, Script }
    public enum MediaSourceAttributesKeys { CanSeek, Duration, DRMHeader }
    public enum MediaStreamAttributeKeys { CodecPrivateData, VideoFourCC, Height, Width }
    public enum MediaSampleAttributeKeys { KeyFrameFlag, DRMInitializationVector, BufferWidth, BufferHeight, FrameWidth, FrameHeight }
    public enum MediaStreamSourceDiagnosticKind { DownloadProgressAsPercent, BufferLevelInMilliseconds, BufferLevelInBytes }
    public enum MediaElementState { Closed, Opening, Individualizing, AcquiringLicense, Buffering, Playing, Paused, Stopped }

    public class MediaStreamDescription
    {
        public MediaStreamDescription(MediaStreamType type, IDictionary<MediaStreamAttributeKeys, string> mediaStreamAttributes)
        {
            Type = type;
            MediaAttributes = mediaStreamAttributes;
        }
        public MediaStreamType Type { get; }
        public IDictionary<MediaStreamAttributeKeys, string> MediaAttributes { get; }
        public int StreamId { get; internal set; }
    }

    public class MediaStreamSample
    {
        public MediaStreamSample(MediaStreamDescription mediaStreamDescription, Stream stream, long offset, long count, long timestamp, IDictionary<MediaSampleAttributeKeys, string> attributes)
            : this(mediaStreamDescription, stream, offset, count, timestamp, 0, attributes) { }

        public MediaStreamSample(MediaStreamDescription mediaStreamDescription, Stream stream, long offset, long count, long timestamp, long duration, IDictionary<MediaSampleAttributeKeys, string> attributes)
        {
            MediaStreamDescription = mediaStreamDescription; Stream = stream; Offset = offset; Count = count;
            Timestamp = timestamp; Duration = duration; Attributes = attributes;
        }
        public MediaStreamDescription MediaStreamDescription { get; }
        public Stream Stream { get; }
        public long Offset { get; }
        public long Count { get; }
        public long Timestamp { get; }
        public long Duration { get; }
        public IDictionary<MediaSampleAttributeKeys, string> Attributes { get; }
    }

    public abstract class MediaStreamSource
    {
        public int AudioBufferLength { get; set; } = 1000;
        public IDictionary<MediaSourceAttributesKeys, string> OpenedAttributes { get; private set; }
        public List<MediaStreamDescription> OpenedStreams { get; } = new List<MediaStreamDescription>();
        public MediaStreamSample LastSample { get; private set; }
        public string LastError { get; private set; }

        protected abstract void OpenMediaAsync();
        protected abstract void SeekAsync(long seekToTime);
        protected abstract void GetSampleAsync(MediaStreamType mediaStreamType);
        protected abstract void SwitchMediaStreamAsync(MediaStreamDescription mediaStreamDescription);
        protected abstract void GetDiagnosticAsync(MediaStreamSourceDiagnosticKind diagnosticKind);
        protected abstract void CloseMedia();

        /// <summary>What the media pipeline does: open, then ask for samples.</summary>
        public void Open() { OpenMediaAsync(); }
        public void RequestSample(MediaStreamType type) { GetSampleAsync(type); }
        public void Seek(long time) { SeekAsync(time); }
        public void Close() { CloseMedia(); }

        protected void ReportOpenMediaCompleted(IDictionary<MediaSourceAttributesKeys, string> mediaStreamAttributes, IEnumerable<MediaStreamDescription> availableMediaStreams)
        {
            OpenedAttributes = mediaStreamAttributes;
            OpenedStreams.Clear();
            foreach (var d in availableMediaStreams) { d.StreamId = OpenedStreams.Count; OpenedStreams.Add(d); }
        }
        /// <summary>
        /// These report methods have empty bodies in this stub, whereas Silverlight's media
        /// pipeline acts on each completion or progress report.
        /// </summary>
        protected void ReportSeekCompleted(long timeSeekedTo) { }
        protected void ReportGetSampleCompleted(MediaStreamSample mediaStreamSample) { LastSample = mediaStreamSample; }
        protected void ReportGetSampleProgress(double bufferingProgress) { }
        protected void ReportSwitchMediaStreamCompleted(MediaStreamDescription mediaStreamDescription) { }
        protected void ReportGetDiagnosticCompleted(MediaStreamSourceDiagnosticKind diagnosticKind, long diagnosticValue) { }
        protected void ErrorOccurred(string errorDescription) { LastError = errorDescription; }
    }
}
