/*
 * Turns a serialized media-type blob into typed description fields. DeviceMediaType deserializes
 * the bytes into a GUID-keyed attribute dictionary and reads the major and sub type. It then
 * branches to video or audio parsing by comparing the major type with the two values in
 * MediaTypeAttributeId. AspectRatio and FrameRate share one packing rule: the upper 32 bits hold
 * the first number and the lower 32 bits the second.
 */
using System;
using System.Collections.Generic;

using Interop.Core;
using System.Runtime.InteropServices;
using System.Windows;

namespace DirectoryLib.Model
{
    public class AspectRatio 
    {
        private uint _horizontal;
        private uint _vertical;

        /// <summary>
        /// Splits the packed value so the high 32 bits become Horizontal and the low 32 bits
        /// Vertical; for example, (4UL &lt;&lt; 32) | 3 gives 4 and 3.
        /// </summary>
        public AspectRatio(ulong aspect)
        {
            uint part1 = (uint)(aspect >> 32);
            uint part2 = (uint)(aspect);

            _horizontal = part1;
            _vertical = part2;
        }

        public uint Horizontal
        {
            get { return _horizontal; }
        }


        public uint Vertical
        {
            get { return _vertical; }
        }


    }

    public class DeviceMediaType
    {
        /// <summary>
        /// Attribute dictionary taken from the deserialized media type; every Parse method reads
        /// from it, so it must be set before ParsePrivateData runs.
        /// </summary>
        Dictionary<Guid, jalderia.multimedia.foundation.core.MediaType.Attribute> _attributes;
        //Video
        public MediaResolution FrameSize { get; set; }
        public uint AverageBitrate { get; set; }
        public Guid MajorType { get; set; }
        public Guid SubType { get; set; }
        public Guid FormatType { get; set; }
        public uint FixedSizeSamples { get; set; }
        public FrameRate Rate { get; set; }
        public FrameRate RateMin { get; set; }
        public FrameRate RateMax { get; set; }
        public AspectRatio PixelAspectRatio { get; set; }
        public bool IsAllSamplesindependent { get; set; }
        public uint SampleSize { get; set; }
        public InterlaceMode Interlace { get; set; }

        //Audio
        public DramevanPlayer.Feed.Audio.WaveFormatEx WaveFormat{ get ;set;}


        /// <summary>
        /// All parsing happens here. Only MajorType, SubType and, depending on the major type,
        /// FrameSize and Rate or WaveFormat are filled; the other properties keep their defaults
        /// unless a caller sets them.
        /// </summary>
        public DeviceMediaType(byte[] privateData)
        {

            jalderia.multimedia.foundation.core.MediaType mt = jalderia.multimedia.foundation.core.MediaType.Deserialize(privateData, true);
            _attributes = mt.Attributes;
            ParsePrivateData();
        }


        private void ParsePrivateData()
        {
            jalderia.multimedia.foundation.core.MediaType.Attribute attr;

            _attributes.TryGetValue(jalderia.multimedia.foundation.core.MediaTypeAttributeId.MF_MT_MAJOR_TYPE, out attr);
            // The stored value is unboxed as a Guid, so the cast throws InvalidCastException if
            // the blob holds another type under this key.
            MajorType = (Guid)attr.var.data;

            _attributes.TryGetValue(jalderia.multimedia.foundation.core.MediaTypeAttributeId.MF_MT_SUBTYPE, out attr);
            SubType = (Guid)attr.var.data;
            
            // Neither branch runs when the major type matches neither value, which leaves the
            // video and audio fields unset.
            if (MajorType == jalderia.multimedia.foundation.core.MediaTypeAttributeId.VIDEO_MAJOR_TYPE_VALUE) 
            {
                ParseVideoData();

            }

            if (MajorType == jalderia.multimedia.foundation.core.MediaTypeAttributeId.AUDIO_MAJOR_TYPE_VALUE)
            {
                ParseAudioData();                
            }
        }

        private void ParseVideoData() 
        {
            jalderia.multimedia.foundation.core.MediaType.Attribute attr;

            _attributes.TryGetValue(jalderia.multimedia.foundation.core.MediaTypeAttributeId.MF_MT_FRAME_SIZE, out attr);
            FrameSize = new MediaResolution(Convert.ToUInt64(attr.var.data));


            _attributes.TryGetValue(jalderia.multimedia.foundation.core.MediaTypeAttributeId.MF_MT_FRAME_RATE, out attr);
            Rate = new FrameRate(Convert.ToUInt64(attr.var.data));
        }

        private void ParseAudioData() 
        {
            WaveFormat = new DramevanPlayer.Feed.Audio.WaveFormatEx();
            // FormatTag is fixed at 1 for every audio type; the remaining fields come straight
            // from the attributes.
            WaveFormat.FormatTag = 1;

            jalderia.multimedia.foundation.core.MediaType.Attribute attr;

            _attributes.TryGetValue(jalderia.multimedia.foundation.core.MediaTypeAttributeId.MF_MT_AUDIO_NUM_CHANNELS, out attr);
            // Convert.ToInt16 throws OverflowException for a value above 32767, so the channel,
            // block-align and bits-per-sample values must fit in a short.
            WaveFormat.Channels = Convert.ToInt16(attr.var.data);


            _attributes.TryGetValue(jalderia.multimedia.foundation.core.MediaTypeAttributeId.MF_MT_AUDIO_BLOCK_ALIGNMENT, out attr);
            WaveFormat.BlockAlign = Convert.ToInt16(attr.var.data);

            _attributes.TryGetValue(jalderia.multimedia.foundation.core.MediaTypeAttributeId.MF_MT_AUDIO_AVG_BYTES_PER_SECOND, out attr);
            WaveFormat.AvgBytesPerSec = Convert.ToInt32(attr.var.data);

            _attributes.TryGetValue(jalderia.multimedia.foundation.core.MediaTypeAttributeId.MF_MT_AUDIO_SAMPLES_PER_SECOND, out attr);
            WaveFormat.SamplesPerSec = Convert.ToInt32(attr.var.data);


            _attributes.TryGetValue(jalderia.multimedia.foundation.core.MediaTypeAttributeId.MF_MT_AUDIO_BITS_PER_SAMPLE, out attr);
            WaveFormat.BitsPerSample = Convert.ToInt16 (attr.var.data);
        }
    }

    public class FrameRate 
    {
        private uint _numerator;
        private uint _denominator;
        private decimal _rate;

        /// <summary>
        /// Same packing as AspectRatio: the numerator sits in the high 32 bits and the denominator
        /// in the low 32, so (30000UL &lt;&lt; 32) | 1001 gives 30000 and 1001.
        /// </summary>
        public FrameRate(ulong frameRate)
        {
            _numerator = (uint)(frameRate >> 32);
            _denominator = (uint)(frameRate);

            CalculateFrameRate();
        }

        public FrameRate(uint numerator, uint denominator)
        {
            _numerator = numerator;
            _denominator = denominator;

            CalculateFrameRate();
        }


        private void CalculateFrameRate()
        {
            // Computed once at construction and rounded to two decimals with banker's rounding, so
            // 30000/1001 = 29.97002997... becomes 29.97; a zero denominator makes decimal.Divide
            // throw DivideByZeroException.
            _rate = Math.Round(decimal.Divide((decimal)_numerator, (decimal)_denominator),2);
        }


        public Decimal Rate 
        {
            get { return _rate; }
        }   

    }
}
