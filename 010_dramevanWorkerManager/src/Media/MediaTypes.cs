using System;

namespace dramevanWorkerManager.Media
{
    /// <summary>The media type and subtype ids of the recorded streams (the Media Foundation / DirectShow values: FourCC + base GUID).</summary>
    public static class MediaTypes
    {
        public static readonly Guid guidMediaType_Video = new Guid("73646976-0000-0010-8000-00AA00389B71");   // "vids"
        public static readonly Guid guidMediaType_Audio = new Guid("73647561-0000-0010-8000-00AA00389B71");   // "auds"
        public static readonly Guid guidMediaSubType_VideoMJPEG = new Guid("47504A4D-0000-0010-8000-00AA00389B71"); // "MJPG"
        public static readonly Guid guidMediaSubType_PCMAudio = new Guid("00000001-0000-0010-8000-00AA00389B71");   // WAVE_FORMAT_PCM
        public static readonly Guid guidMediaSubType_H264 = new Guid("34363248-0000-0010-8000-00AA00389B71");      // "H264"
        public static readonly Guid guidKSDataFormatSubtypeIeeeFloat = new Guid("00000003-0000-0010-8000-00AA00389B71"); // KSDATAFORMAT_SUBTYPE_IEEE_FLOAT
    }
}
