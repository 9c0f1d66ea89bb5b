/*
 * Turns a session's recorded video and audio files into one QuickTime movie in a temp file, then
 * streams that file to an HTTP response. Write lays out ftyp, then an mdat whose 64-bit size is
 * patched once the samples are in, and finally moov. Read drives the recording reader's events,
 * copying each delivered sample into mdat and noting its offset, size, timing and key-frame flag
 * in a Track. Moov turns those notes into timings in each track's scale and builds the sample
 * tables, with AvcEntry and SoundEntry supplying the sample descriptions. Write must run before
 * Download on the same instance, because Download sends and deletes the file that Write left in
 * _path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using DirectoryLib.Model;
using DramevanPlayer.Feed.Audio;
using dramevanWorkerManager.Media;
using Reader = Dramevan.Web.Helpers.VideoWriter.DramevanReader;

namespace Dramevan.Web.Helpers.h264
{
    /// <summary>
    /// The export of a session's recorded video and audio as one QuickTime movie (ISO/IEC 14496-12 boxes, H.264 as
    /// in 14496-15): ftyp, mdat with the samples the recording reader gives (H.264 as 4-byte length-prefixed NAL
    /// units, PCM as it was recorded), then moov with a video track (avc1 + avcC from the stream's SPS/PPS) and an
    /// audio track. One sample per chunk; a track that starts later than the other begins with an empty edit.
    /// Write makes the file in the temp folder; Download sends it and deletes it.
    /// </summary>
    public class Mp4Writer
    {
        public enum VideoOutputFormat { MOV }

        /// <summary>
        /// MovieScale counts milliseconds for the movie header, track headers and edit lists;
        /// VideoScale gives video samples 90000 ticks per second.
        /// </summary>
        private const uint MovieScale = 1000, VideoScale = 90000;
        private string _path;

        /// <summary>
        /// Everything noted about one track while its samples are copied: Scale is ticks per
        /// second, First is the first sample's start in 100 ns units, Duration is the length in
        /// Scale ticks, and Chunks holds each chunk's file offset in increasing order.
        /// </summary>
        private class Track
        {
            public bool Video;
            /// <summary>
            /// SampleSize is the audio block size in bytes, one frame over all channels; it stays
            /// zero for video, so stsz lists each video sample's size instead.
            /// </summary>
            public uint Scale, SampleSize, Width, Height;
            public ulong First, Duration;
            public byte[] Entry;
            public readonly List<long> Chunks = new List<long>();
            /// <summary>
            /// Sync holds the 1-based numbers of key-frame samples; Sizes is filled only for video.
            /// </summary>
            public readonly List<uint> ChunkSamples = new List<uint>(), Sizes = new List<uint>(), Sync = new List<uint>();
            /// <summary>
            /// Durations hold the recorder's values until Moov replaces them with Scale ticks.
            /// </summary>
            public readonly List<ulong> Starts = new List<ulong>(), Durations = new List<ulong>();
        }

        public void Write(string[] videoPaths, string[] audioPaths, VideoOutputFormat format)
        {
            _path = Path.GetTempFileName();
            var tracks = new List<Track>();
            using (var file = new FileStream(_path, FileMode.Create, FileAccess.Write))
            {
                // A QuickTime ftyp: major brand "qt  ", a minor version, then "qt  " as the one
                // compatible brand.
                var ftyp = Box("ftyp", b => b.Ascii("qt  ").U32(0x200).Ascii("qt  "));
                file.Write(ftyp, 0, ftyp.Length);
                // mdat with a 64-bit size, filled in once the samples are written
                file.Write(new byte[] { 0, 0, 0, 1, (byte)'m', (byte)'d', (byte)'a', (byte)'t', 0, 0, 0, 0, 0, 0, 0, 0 }, 0, 16);

                // Video is read first, so its samples come before the audio in mdat; the SPS and
                // PPS the reader reports when done build the avc1 entry.
                var video = new Track { Video = true, Scale = VideoScale };
                Read(videoPaths, file, video, (sps, pps) => video.Entry = AvcEntry(video, sps, pps));
                // A track with no samples is left out; with neither track, tracks is empty and
                // Moov's Min throws InvalidOperationException.
                if (video.Chunks.Count > 0) tracks.Add(video);

                var audio = new Track();
                Read(audioPaths, file, audio, null);
                if (audio.Chunks.Count > 0) tracks.Add(audio);

                // mdat begins right after ftyp, so this size covers its 16-byte header and every
                // sample byte.
                var mdatSize = file.Length - ftyp.Length;
                // A size of 1 in the header means the real size sits in the 8 bytes after the
                // type, at ftyp.Length + 8.
                file.Position = ftyp.Length + 8;
                file.Write(new BoxWriter().U64((ulong)mdatSize).ToArray(), 0, 8);
                // moov goes after the samples because the chunk offsets and durations are known
                // only now.
                file.Position = file.Length;
                var moov = Moov(tracks);
                file.Write(moov, 0, moov.Length);
            }
        }

        public void Download(HttpResponseBase response)
        {
            try
            {
                // Unbuffered, the file reaches the client as it is read instead of being held in
                // memory.
                response.BufferOutput = false;
                using (var file = File.OpenRead(_path)) file.CopyTo(response.OutputStream);
                response.Flush();
            }
            finally
            {
                // The temp file is removed whether or not the copy succeeds, so a second Download
                // on this instance has no file to open.
                File.Delete(_path);
            }
        }

        /// <summary>Copies each sample of the files into the movie and notes it in the track.</summary>
        private static void Read(string[] paths, FileStream file, Track track, Action<List<byte[]>, List<byte[]>> done)
        {
            // With no files, the track gets no chunks and Write leaves it out.
            if (paths.Length == 0) return;
            var reader = new Reader(paths);
            reader.StartSequence += () => { };
            reader.GetVideoSecondary += (secondary, privateData) =>
            {
                // Only the audio track's first PCM format sets its entry. SoundEntry also sets
                // Scale and SampleSize, which the audio branch below divides by, so the format
                // must arrive before the first sample.
                if (!track.Video && track.Entry == null && secondary == MediaTypes.guidMediaSubType_PCMAudio)
                    track.Entry = SoundEntry(track, privateData);
            };
            reader.Done += (sps, pps) => { if (done != null) done(sps, pps); };
            reader.DeliverSample += (sample, fs, offsets, sizes) =>
            {
                // A sample may be spread over several ranges of the source file; they are joined
                // in order, and the inner loop repeats short reads until each range is full,
                // throwing at an early end of file.
                var data = new byte[sizes.Sum()];
                for (int i = 0, at = 0; i < offsets.Count; at += sizes[i], i++)
                {
                    fs.Position = offsets[i];
                    for (int n = 0, read; n < sizes[i]; n += read)
                        if ((read = fs.Read(data, at + n, sizes[i] - n)) == 0) throw new EndOfStreamException();
                }
                // Video samples are rewritten with 4-byte length prefixes, matching the length
                // size that avcC declares.
                if (track.Video) data = LengthPrefixed(data);
                if (track.Chunks.Count == 0) track.First = sample.Start;
                // Each sample is its own chunk, so its chunk offset is the movie file's position
                // just before it is written.
                track.Chunks.Add(file.Position);
                file.Write(data, 0, data.Length);
                if (track.Video)
                {
                    track.ChunkSamples.Add(1);
                    track.Sizes.Add((uint)data.Length);
                    // Starts never go backwards: a start earlier than the previous one is raised
                    // to it, so the differences Moov takes cannot go negative.
                    track.Starts.Add(Math.Max(sample.Start, track.Starts.Count > 0 ? track.Starts[track.Starts.Count - 1] : 0));
                    track.Durations.Add(sample.Duration);
                    // Sizes.Count after the add is this sample's 1-based number, which is the form
                    // stss needs.
                    if (sample.IsKeyFrame) track.Sync.Add((uint)track.Sizes.Count);
                }
                else
                {
                    // Audio counts PCM frames: 19200 bytes of 48 kHz 16-bit stereo (block 4) is
                    // 4800 samples, which is 4800 ticks at scale 48000, or 0.1 s.
                    track.ChunkSamples.Add((uint)data.Length / track.SampleSize);
                    track.Duration += (uint)data.Length / track.SampleSize;
                }
            };
            reader.Start();
        }

        /// <summary>Annex B (start codes) to 4-byte lengths; a sample already in lengths is kept as it is.</summary>
        private static byte[] LengthPrefixed(byte[] data)
        {
            // Data that does not start with 00 00 01 or 00 00 00 01 is returned unchanged.
            if (data.Length < 4 || data[0] != 0 || data[1] != 0 || (data[2] != 1 && (data[2] != 0 || data[3] != 1))) return data;
            var starts = new List<int>();
            for (int i = 2; i < data.Length; i++)
                if (data[i] == 1 && data[i - 1] == 0 && data[i - 2] == 0) starts.Add(i + 1);
            var output = new BoxWriter();
            for (int n = 0; n < starts.Count; n++)
            {
                // A unit ends three bytes before the next payload, where the next 00 00 01 begins,
                // less any trailing zeros. For 00 00 00 01 67 AA 00 00 01 68 BB the starts are 4
                // and 9, so the output is 00 00 00 02 67 AA 00 00 00 02 68 BB.
                int end = n + 1 < starts.Count ? starts[n + 1] - 3 : data.Length;
                while (end > starts[n] && data[end - 1] == 0) end--; // the first zero of a 4-byte start code
                output.U32((uint)(end - starts[n])).Bytes(data, starts[n], end - starts[n]);
            }
            return output.ToArray();
        }

        private static byte[] AvcEntry(Track track, List<byte[]> sps, List<byte[]> pps)
        {
            uint width = 0, height = 0;
            // The picture size comes from the first SPS and is kept on the track for tkhd; avcC
            // below reads sps[0], so at least one SPS is needed.
            if (sps.Count > 0) PictureSize(sps[0], out width, out height);
            track.Width = width;
            track.Height = height;
            return Box("avc1", b =>
            {
                // Visual entry: six reserved bytes, data reference 1, sixteen reserved bytes, the
                // size, 72 dpi both ways as 16.16, a reserved word and one frame per sample.
                b.Zeros(6).U16(1).Zeros(16).U16((ushort)width).U16((ushort)height).U32(0x480000).U32(0x480000).U32(0).U16(1);
                // The compressor name is a 32-byte Pascal string (length 4, "H264", 27 zeros),
                // followed by depth 24 and 0xFFFF in the predefined field.
                b.U8(4).Ascii("H264").Zeros(27).U16(24).U16(0xFFFF);
                b.Bytes(Box("avcC", c =>
                {
                    // SPS bytes 1 to 3, after the NAL header, give the profile, compatibility
                    // flags and level. 0xFF holds reserved bits and a length size of 4, and 0xE0 |
                    // count packs the SPS count into the low five bits.
                    c.U8(1).U8(sps[0][1]).U8(sps[0][2]).U8(sps[0][3]).U8(0xFF).U8((byte)(0xE0 | sps.Count));
                    foreach (var s in sps) c.U16((ushort)s.Length).Bytes(s, 0, s.Length);
                    c.U8((byte)pps.Count);
                    foreach (var p in pps) c.U16((ushort)p.Length).Bytes(p, 0, p.Length);
                }));
            });
        }

        /// <summary>The stream's format as the player reads it: a media type, else a WAVEFORMATEX.</summary>
        private static byte[] SoundEntry(Track track, byte[] privateData)
        {
            WaveFormatEx wave;
            try
            {
                // privateData is first read as a media type; if that throws or fails validation,
                // it is read as a bare WAVEFORMATEX, and a failure there propagates.
                wave = new DeviceMediaType(privateData).WaveFormat;
                wave.ValidateWaveFormat();
            }
            catch (Exception)
            {
                wave = new WaveFormatEx();
                wave.SetFromByteArray(privateData);
                wave.ValidateWaveFormat();
            }
            // The sample rate is the track's time scale, so one tick is one PCM frame.
            track.Scale = (uint)wave.SamplesPerSec;
            track.SampleSize = (uint)wave.BlockAlign;
            // QuickTime's uncompressed sound: 8-bit unsigned "raw ", else little-endian signed "sowt"
            return Box(wave.BitsPerSample == 8 ? "raw " : "sowt", b => b.Zeros(6).U16(1).Zeros(8)
                .U16((ushort)wave.Channels).U16((ushort)wave.BitsPerSample).U32(0).U32((uint)wave.SamplesPerSec << 16));
        }

        private static byte[] Moov(List<Track> tracks)
        {
            // start is the earliest first sample over all tracks; a track that begins later gets
            // an empty edit for the difference.
            var start = tracks.Min(t => t.First);
            foreach (var t in tracks.Where(t => t.Video))
            {
                // A sample lasts until the next one starts; the last one as the recorder says, else as the one before.
                for (int i = 0; i < t.Starts.Count; i++)
                {
                    // Each start is converted as an offset from First before subtracting, so the
                    // ticks telescope and rounding never accumulates: starts 0, 333333 and 666667
                    // at 90000 give 0, 2999 and 6000, hence durations 2999 and 3001. Durations[i -
                    // 1] is already in ticks; Scale / 30 is 3000.
                    var duration = i + 1 < t.Starts.Count ? Ticks(t.Starts[i + 1] - t.First, t.Scale) - Ticks(t.Starts[i] - t.First, t.Scale)
                        : t.Durations[i] > 0 ? Ticks(t.Durations[i], t.Scale) : i > 0 ? t.Durations[i - 1] : t.Scale / 30;
                    t.Durations[i] = duration;
                    t.Duration += duration;
                }
            }
            // A track's delay from the movie start, in milliseconds: a start 5000000 units later
            // (0.5 s) gives 500.
            Func<Track, ulong> empty = t => Ticks(t.First - start, MovieScale);
            // The movie lasts as long as its longest track, delay included, each track converted
            // from its own scale to milliseconds.
            var movieDuration = tracks.Max(t => empty(t) + t.Duration * MovieScale / t.Scale);
            return Box("moov", m =>
            {
                // Zero times, the millisecond scale, rate and volume 1.0 in fixed point, the unity
                // matrix, then the next free track id, one past the ids 1..count given below.
                m.Bytes(Box("mvhd", b => b.U32(0).U32(0).U32(0).U32(MovieScale).U32((uint)movieDuration).U32(0x10000).U16(0x100)
                    .Zeros(10).Matrix().Zeros(24).U32((uint)tracks.Count + 1)));
                for (int n = 0; n < tracks.Count; n++)
                {
                    var t = tracks[n];
                    var length = t.Duration * MovieScale / t.Scale;
                    m.Bytes(Box("trak", k =>
                    {
                        // Flags 7 mark the track as enabled, in the movie and in the preview. The
                        // duration includes the empty edit, and only audio gets volume 1.0.
                        k.Bytes(Box("tkhd", b => b.U32(7).U32(0).U32(0).U32((uint)n + 1).U32(0).U32((uint)(empty(t) + length)).Zeros(8)
                            .U16(0).U16(0).U16((ushort)(t.Video ? 0 : 0x100)).U16(0).Matrix().U32(t.Width << 16).U32(t.Height << 16)));
                        // Two edits: an empty one of the delay with media time -1 (uint.MaxValue),
                        // then the whole media from time 0, both at rate 1.0.
                        if (empty(t) > 0)
                            k.Bytes(Box("edts", e => e.Bytes(Box("elst", b => b.U32(0).U32(2)
                                .U32((uint)empty(t)).U32(uint.MaxValue).U32(0x10000).U32((uint)length).U32(0).U32(0x10000)))));
                        k.Bytes(Box("mdia", d =>
                        {
                            // This duration is in the track's own scale, unlike the millisecond
                            // values in tkhd and elst.
                            d.Bytes(Box("mdhd", b => b.U32(0).U32(0).U32(0).U32(t.Scale).U32((uint)t.Duration).U16(0x55C4).U16(0)));
                            // A QuickTime-style handler: component type mhlr, the media subtype,
                            // 12 zero bytes, then a 12-character Pascal-string name.
                            d.Bytes(Box("hdlr", b => b.U32(0).Ascii("mhlr").Ascii(t.Video ? "vide" : "soun").Zeros(12)
                                .U8(12).Ascii(t.Video ? "VideoHandler" : "SoundHandler")));
                            d.Bytes(Box("minf", i =>
                            {
                                i.Bytes(t.Video ? Box("vmhd", b => b.U32(1).Zeros(8)) : Box("smhd", b => b.U32(0).Zeros(4)));
                                // One data reference, flagged 1: the samples are in this same
                                // file.
                                i.Bytes(Box("dinf", f => f.Bytes(Box("dref", b => b.U32(0).U32(1).Bytes(Box("url ", u => u.U32(1)))))));
                                i.Bytes(Box("stbl", s => SampleTables(s, t)));
                            }));
                        }));
                    }));
                }
            });
        }

        private static void SampleTables(BoxWriter s, Track t)
        {
            s.Bytes(Box("stsd", b => b.U32(0).U32(1).Bytes(t.Entry)));
            var runs = new List<KeyValuePair<uint, ulong>>();
            // Video durations are run-length encoded, so 3000, 3000, 3001 give runs (2, 3000) and
            // (1, 3001); audio is one run of Duration samples of one tick each.
            if (t.Video)
                foreach (var d in t.Durations)
                    if (runs.Count > 0 && runs[runs.Count - 1].Value == d) runs[runs.Count - 1] = new KeyValuePair<uint, ulong>(runs[runs.Count - 1].Key + 1, d);
                    else runs.Add(new KeyValuePair<uint, ulong>(1, d));
            else runs.Add(new KeyValuePair<uint, ulong>((uint)t.Duration, 1));
            s.Bytes(Box("stts", b => { b.U32(0).U32((uint)runs.Count); foreach (var r in runs) b.U32(r.Key).U32((uint)r.Value); }));
            // Only video lists key frames; with no stss, every audio sample counts as a sync
            // sample.
            if (t.Video) s.Bytes(Box("stss", b => { b.U32(0).U32((uint)t.Sync.Count); foreach (var n in t.Sync) b.U32(n); }));
            var chunks = new List<int>();
            // stsc lists only the chunks where the samples per chunk change, numbered from 1;
            // video, at one sample per chunk, needs a single entry.
            for (int i = 0; i < t.ChunkSamples.Count; i++)
                if (i == 0 || t.ChunkSamples[i] != t.ChunkSamples[i - 1]) chunks.Add(i);
            s.Bytes(Box("stsc", b => { b.U32(0).U32((uint)chunks.Count); foreach (var i in chunks) b.U32((uint)i + 1).U32(t.ChunkSamples[i]).U32(1); }));
            s.Bytes(Box("stsz", b =>
            {
                // Audio's nonzero SampleSize declares a constant size, and its Sizes list is
                // empty; video writes 0 and then every sample's size.
                b.U32(0).U32(t.SampleSize).U32(t.Video ? (uint)t.Sizes.Count : (uint)t.Duration);
                foreach (var size in t.Sizes) b.U32(size);
            }));
            // Offsets grow as samples are appended, so the last one is the largest and decides
            // between 32-bit stco and 64-bit co64.
            var large = t.Chunks[t.Chunks.Count - 1] > uint.MaxValue;
            s.Bytes(Box(large ? "co64" : "stco", b =>
            {
                b.U32(0).U32((uint)t.Chunks.Count);
                foreach (var offset in t.Chunks) if (large) b.U64((ulong)offset); else b.U32((uint)offset);
            }));
        }

        /// <summary>FILETIME units (100 ns) in a track's time scale.</summary>
        private static ulong Ticks(ulong time, uint scale)
        {
            // decimal keeps time * scale from overflowing ulong; the result is truncated, so
            // 10000000 units (1 s) at 90000 give 90000.
            return (ulong)((decimal)time * scale / 10000000);
        }

        /// <summary>The picture's width and height from a sequence parameter set (H.264 7.3.2.1.1).</summary>
        private static void PictureSize(byte[] sps, out uint width, out uint height)
        {
            var rbsp = new List<byte>();
            int zeros = 0;
            foreach (var b in sps)
            {
                // A 03 after two zero bytes is an emulation prevention byte: it is dropped and the
                // zero count restarts.
                if (zeros >= 2 && b == 3) { zeros = 0; continue; } // emulation prevention
                zeros = b == 0 ? zeros + 1 : 0;
                rbsp.Add(b);
            }
            int bit = 8; // after the NAL header
            // one reads the next bit, most significant first; bits reads n of them as an unsigned
            // value.
            Func<int> one = () => (rbsp[bit >> 3] >> (7 - (bit++ & 7))) & 1;
            Func<int, uint> bits = n => { uint v = 0; while (n-- > 0) v = (v << 1) | (uint)one(); return v; };
            // Exp-Golomb: n leading zeros, a one, then n bits, so 00111 gives 2^2 - 1 + 3 = 6; se
            // maps 1, 2, 3, 4 to 1, -1, 2, -2.
            Func<uint> ue = () => { int n = 0; while (one() == 0) n++; return (1u << n) - 1 + bits(n); };
            Func<int> se = () => { var v = ue(); return (v & 1) != 0 ? (int)((v + 1) / 2) : -(int)(v / 2); };
            var profile = bits(8);
            // Constraint flags and level, then the parameter set id.
            bits(16);
            ue();
            uint chroma = 1;
            // Only these profiles carry a chroma format, bit depths and scaling lists; the others
            // keep 4:2:0 (chroma 1).
            if (new uint[] { 100, 110, 122, 244, 44, 83, 86, 118, 128, 138, 139, 134, 135 }.Contains(profile))
            {
                var format = ue();
                var separate = format == 3 && one() == 1;
                ue(); ue(); one();
                // Scaling lists are read only to skip past them; a list stops early once its next
                // scale is 0.
                if (one() == 1)
                    for (int i = 0; i < (format != 3 ? 8 : 12); i++)
                        if (one() == 1)
                            for (int j = 0, last = 8, next = 8; j < (i < 6 ? 16 : 64) && next != 0; j++, last = next == 0 ? last : next)
                                next = (last + se() + 256) % 256;
                chroma = separate ? 0 : format; // separate colour planes crop as monochrome
            }
            // Log2 of the maximum frame number, then the picture order count type, whose fields
            // differ by type.
            ue();
            var order = ue();
            if (order == 0) ue();
            else if (order == 1) { one(); se(); se(); for (var n = ue(); n > 0; n--) se(); }
            ue(); one();
            // Width in macroblocks and height in map units, each stored minus one.
            var mbWidth = ue() + 1;
            var mapHeight = ue() + 1;
            var frameMbsOnly = (uint)one();
            if (frameMbsOnly == 0) one();
            one();
            uint left = 0, right = 0, top = 0, bottom = 0;
            if (one() == 1) { left = ue(); right = ue(); top = ue(); bottom = ue(); }
            // The crop unit in x is 2 for 4:2:0 and 4:2:2, and in y it is 2 for 4:2:0, doubled for
            // field coding. For 1920x1080: 120 macroblocks, 68 map units, frame coded, bottom crop
            // 4, giving 1920 and 1088 - 8 = 1080.
            uint cropX = chroma == 1 || chroma == 2 ? 2u : 1u, cropY = (chroma == 1 ? 2u : 1u) * (2 - frameMbsOnly);
            width = mbWidth * 16 - (left + right) * cropX;
            height = (2 - frameMbsOnly) * mapHeight * 16 - (top + bottom) * cropY;
        }

        private static byte[] Box(string type, Action<BoxWriter> body)
        {
            // The size starts as zero and is overwritten with the box's full length, header
            // included, once the body is written.
            var box = new BoxWriter().U32(0).Ascii(type);
            body(box);
            var bytes = box.ToArray();
            new BoxWriter().U32((uint)bytes.Length).ToArray().CopyTo(bytes, 0);
            return bytes;
        }

        /// <summary>Big-endian fields of a box.</summary>
        private class BoxWriter
        {
            private readonly MemoryStream _stream = new MemoryStream();

            public BoxWriter U8(byte value) { _stream.WriteByte(value); return this; }
            public BoxWriter U16(ushort value) { return U8((byte)(value >> 8)).U8((byte)value); }
            /// <summary>
            /// Wider values are split into big-endian halves, down to single bytes.
            /// </summary>
            public BoxWriter U32(uint value) { return U16((ushort)(value >> 16)).U16((ushort)value); }
            public BoxWriter U64(ulong value) { return U32((uint)(value >> 32)).U32((uint)value); }
            public BoxWriter Zeros(int count) { return Bytes(new byte[count], 0, count); }
            public BoxWriter Ascii(string text) { var b = Encoding.ASCII.GetBytes(text); return Bytes(b, 0, b.Length); }
            public BoxWriter Bytes(byte[] data) { return Bytes(data, 0, data.Length); }
            public BoxWriter Bytes(byte[] data, int offset, int count) { _stream.Write(data, offset, count); return this; }
            /// <summary>The unity transformation matrix.</summary>
            public BoxWriter Matrix() { return U32(0x10000).U32(0).U32(0).U32(0).U32(0x10000).U32(0).U32(0).U32(0).U32(0x40000000); }
            public byte[] ToArray() { return _stream.ToArray(); }
        }
    }
}
