namespace DramevanPlayer.Model
{
    /// <summary>One compression of a CPR session, as the BLS result parser reads it from the event list.</summary>
    public class Compression
    {
        /// <summary>The kinds a compression entry compares against: PARSED is a real compression.</summary>
        public static class CType
        {
            public const CompressionType PARSED = CompressionType.Compression;
            public const CompressionType MARKER = CompressionType.Marker;
        }

        public long Msecs { get; set; }
        public long? EndTime { get; set; }
        public CompressionType Type { get; set; }
        public double? CompDepth { get; set; }
        public double? CompReleaseDepth { get; set; }
        public double? CompAbsolutePeakDepth { get; set; }
        public double? CompMeanRate { get; set; }
        public long? CompPeakTime { get; set; }
        public bool? CompHandposError { get; set; }
    }

    /// <summary>One ventilation of a CPR session.</summary>
    public class Ventilation
    {
        public long Msecs { get; set; }
        public long? EndTime { get; set; }
        public VentilationType Type { get; set; }
        public int? VentVolume { get; set; }
    }

    /// <summary>A shock or AED event of a CPR session.</summary>
    public class BLSEvent
    {
        public enum BLSEventType
        {
            Undefined, Shock,
            AED_OKPad, AED_NotOKPad, AED_ShockAdvised, AED_NoShockAdvised, AED_ShockGiven, AED_MotionStart, AED_Error,
            AED_ECG_ASYSTOLE, AED_ECG_BRADYCARDIA, AED_ECG_NSR, AED_ECG_NoECGRhythm, AED_ECG_PEA, AED_ECG_SVT,
            AED_ECG_VFIB, AED_ECG_VTFAST, AED_ECG_VTSLOW
        }

        public long Msecs { get; set; }
        public string EventId { get; set; }
        public BLSEventType EventType { get; set; }
    }

    /// <summary>A recorded file of one device, in timeline units.</summary>
    public class DeviceRecording
    {
        public int DeviceId { get; set; }
        public string DeviceName { get; set; }
        public string RecordingId { get; set; }
        public int StartTime { get; set; }
        public int EndTime { get; set; }
        public MediaType Type { get; set; }
    }
}

namespace DramevanPlayer
{
    /// <summary>A point of a chart series: time (ms), value and, for markers, id, text and colour.</summary>
    public class GraphDataPoint
    {
        public long? Time { get; set; }
        public long? EndTime { get; set; }
        public double? Value { get; set; }
        public int? Id { get; set; }
        public string Description { get; set; }
        public string Color { get; set; }
    }

    /// <summary>A value range of a chart axis or a guideline.</summary>
    public class Range
    {
        public Range(double low, double high) { Low = low; High = high; }
        public double Low { get; set; }
        public double High { get; set; }
    }

    /// <summary>A log event marker on the timeline chart.</summary>
    public class ChartEventMarker
    {
        public long Time { get; set; }
        public double ChartValue { get; set; }
        public bool IsFeedbackPositive { get; set; }
    }

    /// <summary>Where the recording was paused.</summary>
    public class ChartPauseMarker
    {
        public long Time { get; set; }
        public double ChartValue { get; set; }
    }

    /// <summary>Where the session was fast-forwarded.</summary>
    public class ChartFastForwardMarker
    {
        public long Time { get; set; }
        public double ChartValue { get; set; }
    }

    public class FullScreenArgs : System.EventArgs
    {
        public bool IsFullscreen { get; set; }
    }
}
