/*
 * Media source handler for PCM audio. The constructor derives a WaveFormatEx from the private data
 * and builds a single MediaStreamDescription plus the media-source attributes. Sample wraps each
 * frame's bytes in a MediaStreamSample stamped with the converted start time.
 */
using System;
using System.Windows.Media;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

using Dramevan.Storage;
using DirectoryLib.Model;

using DramevanPlayer.Feed.Audio;
using DramevanPlayer.Helpers;

namespace DramevanPlayer.Feed.Playback.Handlers
{
    public class AudioPCM : IMediaSourceHandler
    {
        private MediaStreamDescription _mediaStreamDescription;
        private Dictionary<MediaSourceAttributesKeys, string> _mediaStreamAttributes = new Dictionary<MediaSourceAttributesKeys, string>();

        public List<MediaStreamDescription> MediaStreamDescriptions
        {
            // Each read returns a new one-element list around the same description.
            get { return new List<MediaStreamDescription>() { _mediaStreamDescription }; }
        }
        public Dictionary<MediaSourceAttributesKeys, string> MediaStreamAttributes
        {
            get { return _mediaStreamAttributes; }
        }

        MediaStreamType _type;
        public MediaStreamType Type { get { return _type; } }

        public AudioPCM(byte[] privateData)
        {
            WaveFormatEx wfx = null;
            // If parsing as DeviceMediaType fails, the exception is swallowed and the raw-bytes
            // fallback below is used.
            try
            {
                DeviceMediaType mtExt = new DeviceMediaType(privateData);
                wfx = mtExt.WaveFormat;
            }
            catch (Exception) { }

            if (wfx == null)
            {
                wfx = new WaveFormatEx();
                // Empty private data leaves a default WaveFormatEx, which is then validated.
                if (privateData.Length > 0)
                    wfx.SetFromByteArray(privateData);

                wfx.ValidateWaveFormat();
            }

            var mediaStreamAttributes = new Dictionary<MediaStreamAttributeKeys, string>();
            // The stream's codec private data is the wave format written as a hex string.
            mediaStreamAttributes[MediaStreamAttributeKeys.CodecPrivateData] = wfx.ToHexString();

            _mediaStreamDescription = new MediaStreamDescription(Type, mediaStreamAttributes);

            _mediaStreamAttributes = new Dictionary<MediaSourceAttributesKeys, string>();

            // A fixed duration of 10,000,000 seconds, written as 100,000,000,000,000 ticks in
            // invariant culture.
            _mediaStreamAttributes[MediaSourceAttributesKeys.Duration] = TimeSpan.FromSeconds(10000000).Ticks.ToString(CultureInfo.InvariantCulture);
            // Seeking is reported as possible, using bool's string form "True".
            _mediaStreamAttributes[MediaSourceAttributesKeys.CanSeek] = true.ToString();
        }

        /// <summary>
        /// One shared empty attribute set for every sample.
        /// </summary>
        static Dictionary<MediaSampleAttributeKeys, string> _emptyDictionary = new Dictionary<MediaSampleAttributeKeys, string>();

        public MediaStreamSample Sample(Sample sample, byte[] frameData, byte[] privateData, Boolean isFirst)
        {
            var stream = new MemoryStream(frameData);

            Int64 ts = TimeHelper.ConvertToSilverlightVideoTimeStamp((Int64)sample.Start);

            if (ts >= 0)
            {
                // The sample reads sample.Size bytes of frameData, starting at offset 0.
                return new MediaStreamSample(_mediaStreamDescription, stream, 0, sample.Size, ts, _emptyDictionary);
            }

            // A negative converted timestamp produces no sample, and null is returned.
            return null;
        }
    }
}
