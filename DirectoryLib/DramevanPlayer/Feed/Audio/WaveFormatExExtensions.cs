/*
 * Converts a WAVEFORMATEX between its little-endian byte layout and the WaveFormatEx fields. It
 * also checks that the fields describe consistent, byte-sized PCM, float or extensible audio.
 * Reading uses only the first 16 bytes. Writing emits 18 bytes, with the final two (cbSize) left
 * zero, as a hex string.
 */
using System;
using System.Text;

namespace DramevanPlayer.Feed.Audio
{
    /// <summary>Reading, checking and writing a WAVEFORMATEX (its 18 little-endian bytes, cbSize 0).</summary>
    public static class WaveFormatExExtensions
    {
        /// <summary>
        /// These are the standard format tags. 0xFFFE does not fit in a short, so it is stored
        /// unchecked as -2.
        /// </summary>
        private const short WaveFormatPcm = 1, WaveFormatIeeeFloat = 3, WaveFormatExtensible = unchecked((short)0xFFFE);

        /// <summary>Fills the fields from the start of a WAVEFORMATEX structure.</summary>
        public static void SetFromByteArray(this WaveFormatEx format, byte[] data)
        {
            // Sixteen bytes suffice because cbSize and any extension bytes are never read.
            if (data == null || data.Length < 16) throw new ArgumentException("A WAVEFORMATEX needs at least 16 bytes.");
            format.FormatTag = BitConverter.ToInt16(data, 0);
            format.Channels = BitConverter.ToInt16(data, 2);
            format.SamplesPerSec = BitConverter.ToInt32(data, 4);
            format.AvgBytesPerSec = BitConverter.ToInt32(data, 8);
            format.BlockAlign = BitConverter.ToInt16(data, 12);
            format.BitsPerSample = BitConverter.ToInt16(data, 14);
        }

        /// <summary>Throws unless the format is PCM or float audio whose sizes agree with each other.</summary>
        public static void ValidateWaveFormat(this WaveFormatEx format)
        {
            if (format.FormatTag != WaveFormatPcm && format.FormatTag != WaveFormatIeeeFloat && format.FormatTag != WaveFormatExtensible)
                throw new ArgumentException("Unsupported audio format tag " + format.FormatTag + ".");
            // BitsPerSample must be a whole number of bytes: 8, 16, 24, 32 and so on.
            if (format.Channels < 1 || format.SamplesPerSec < 1 || format.BitsPerSample < 8 || format.BitsPerSample % 8 != 0)
                throw new ArgumentException("Invalid channel count, sample rate or sample size.");
            // For 2 channels of 16-bit audio at 44100 Hz, BlockAlign must be 4 and AvgBytesPerSec
            // must be 176400. Any other pair throws.
            if (format.BlockAlign != format.Channels * format.BitsPerSample / 8 || format.AvgBytesPerSec != format.SamplesPerSec * format.BlockAlign)
                throw new ArgumentException("Block alignment or byte rate does not match the format.");
        }

        /// <summary>The WAVEFORMATEX bytes as upper-case hex, as a media stream's codec private data.</summary>
        public static string ToHexString(this WaveFormatEx format)
        {
            var bytes = new byte[18];
            BitConverter.GetBytes(format.FormatTag).CopyTo(bytes, 0);
            BitConverter.GetBytes(format.Channels).CopyTo(bytes, 2);
            BitConverter.GetBytes(format.SamplesPerSec).CopyTo(bytes, 4);
            BitConverter.GetBytes(format.AvgBytesPerSec).CopyTo(bytes, 8);
            BitConverter.GetBytes(format.BlockAlign).CopyTo(bytes, 12);
            BitConverter.GetBytes(format.BitsPerSample).CopyTo(bytes, 14);
            // The string is 36 characters, two hex digits per byte. On a little-endian machine,
            // PCM tag 1 starts the string with "0100".
            var hex = new StringBuilder(36);
            foreach (byte b in bytes) hex.Append(b.ToString("X2"));
            return hex.ToString();
        }
    }
}
