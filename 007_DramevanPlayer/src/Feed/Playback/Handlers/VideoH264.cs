/*
 * Wraps raw H.264 frames from storage as media stream samples for a single video stream. The
 * constructor builds one stream description tagged with the H264 FourCC, plus source attributes
 * that declare a very long duration and allow seeking. Sample copies each frame's bytes. For the
 * first frame it also puts a three-byte prefix and the stream's private data in front. It then
 * stamps the result with a converted timestamp. A frame whose converted time is negative yields
 * null instead of a sample.
 */
using System;
using System.Windows.Media;
using System.IO;
using System.Collections.Generic;

using Dramevan.Storage;

namespace DramevanPlayer.Feed.Playback.Handlers
{
    public class VideoH264 : IMediaSourceHandler
    {
        /// <summary>
        /// Shared by every sample this handler creates, so frames carry no per-sample attributes.
        /// </summary>
        static Dictionary<MediaSampleAttributeKeys, string> _emptyDictionary = new Dictionary<MediaSampleAttributeKeys, string>();
        MediaStreamDescription _mediaStreamDescription;
        public List<MediaStreamDescription> MediaStreamDescriptions
        {
            // Builds a new one-element list on each read around the single description.
            get { return new List<MediaStreamDescription>() { _mediaStreamDescription };  }
        }

        Dictionary<MediaSourceAttributesKeys, string> _mediaStreamAttributes =
            new Dictionary<MediaSourceAttributesKeys, string>();
        public Dictionary<MediaSourceAttributesKeys, string> MediaStreamAttributes
        {
            get { return _mediaStreamAttributes; }
        }

        MediaStreamType _type = MediaStreamType.Video;
        public MediaStreamType Type
        {
            get { return _type; }
        }

        public VideoH264()
        {
            _mediaStreamDescription = new MediaStreamDescription(Type, 
              new Dictionary<MediaStreamAttributeKeys, string>()
                { { MediaStreamAttributeKeys.VideoFourCC, "H264" } });

            _mediaStreamAttributes = new Dictionary<MediaSourceAttributesKeys, string>();
            // TimeSpan.FromSeconds(10000000) is 10^14 ticks, stored as a decimal string.
            _mediaStreamAttributes[MediaSourceAttributesKeys.Duration] = TimeSpan.FromSeconds(10000000).Ticks.ToString();
            _mediaStreamAttributes[MediaSourceAttributesKeys.CanSeek] = true.ToString();
        }

        public MediaStreamSample Sample(Sample sample, byte[] frameData, byte[] privateData, bool isFirst)
        {
            using (MemoryStream ms = new MemoryStream(frameData))
            {
                long size = sample.Size;
                long pos = 0;
                // Only the first sample.Size bytes of frameData are kept, so any trailing bytes
                // are dropped.
                byte[] preamble = ms.ReadBytes(ref pos, (int)size);

                byte[] prefix = { 0x0, 0x0, 0x1 };

                if (isFirst)
                {
                    // For example, a 1000-byte frame with 20 bytes of private data becomes a
                    // 1023-byte buffer: the 3-byte prefix, then the private data, then the frame.
                    // privateData must be non-null on this path.
                    size += (3 + privateData.Length);
                    byte[] feed = new byte[size];
                    Buffer.BlockCopy(prefix, 0, feed, 0, prefix.Length);
                    Buffer.BlockCopy(privateData, 0, feed, prefix.Length, privateData.Length);
                    Buffer.BlockCopy(preamble, 0, feed, prefix.Length + privateData.Length, preamble.Length);
                    preamble = feed;
                }

                // The buffer is wrapped and left positioned at its end, and the sample below
                // addresses it by offset 0 and length size. This stream is handed to the sample,
                // because the using block disposes only ms.
                Stream prepend = new MemoryStream(preamble);
                prepend.Seek(0, SeekOrigin.End);

                // Convert the time from 100-nanosecond units into Microsoft Silverlight video-time units
                long adjustedTime = Helpers.TimeHelper.ConvertToSilverlightVideoTimeStamp((long)sample.Start);
                // A negative timestamp returns null, and the caller reports that null unchanged.
                if (adjustedTime >= 0)
                    return new MediaStreamSample(_mediaStreamDescription, prepend, 0, size, adjustedTime, _emptyDictionary);
                return null;
            }
        }
    }
}
