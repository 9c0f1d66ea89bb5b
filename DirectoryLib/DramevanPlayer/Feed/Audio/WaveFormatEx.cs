namespace DramevanPlayer.Feed.Audio
{
    /// <summary>
    /// The fields of a WAVEFORMATEX audio format.
    /// </summary>
    public class WaveFormatEx
    {
        public short FormatTag;
        public short Channels;
        public int SamplesPerSec;
        public int AvgBytesPerSec;
        public short BlockAlign;
        public short BitsPerSample;
    }
}
