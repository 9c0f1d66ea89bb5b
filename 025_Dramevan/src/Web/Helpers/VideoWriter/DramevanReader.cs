/*
 * Reads one or more recording files made of fixed 512 KiB pages and reports the media samples
 * inside them through events. Start opens each path in turn, raises StartSequence and parses the
 * first page as an index page. From the first usable header it pulls the H.264 SPS and PPS through
 * ExtractSPSPPS. Each later page is walked segment by segment, and TraverseSegment splits segment
 * data into samples. It delivers whole samples and parks a torn tail in a SegmentDataBuffer until
 * the next continuation segment completes it, and the parameter sets go to Done once all files are
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Dramevan.Storage;
using dramevanWorkerManager.Media;
using MediaParsers;

namespace Dramevan.Web.Helpers.VideoWriter
{
    public class DramevanReader
    {
        /// <summary>
        /// The size of every page read, of the index page and of the sample size limit: 512 * 1024
        /// = 524288 bytes.
        /// </summary>
        public static int PageSize
        {
            get { return 512 * 1024; }
        }

        private string[] paths;

        public DramevanReader(string[] paths)
        {
            this.paths = paths;
        }

        /// <summary>
        /// All four events are raised without a null check, so each needs a handler before Start
        /// runs.
        /// </summary>
        public event DeliverSampleHandler DeliverSample;
        public event DoneHandler Done;
        public event StartSequenceHandler StartSequence;
        public event GetVideoSecondaryHandler GetVideoSecondary;

        /// <summary>
        /// Opened streams are collected and closed when Start ends; listeners receive the stream
        /// with each sample and use it only then.
        /// </summary>
        public void Start()
        {
            List<FileStream> streams = new List<FileStream>();
            var sequenceParameters = new List<byte[]>();
            var pictureParameters = new List<byte[]>();
            try
            {
                foreach (var path in paths)
                {
                    var fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                    streams.Add(fs);

                    // Raised once per file, before that file's index page is read.
                    StartSequence();
                    byte[] pageData = new byte[PageSize];

                    // First page on each stream is the index/header page.
                    if (fs.Read(pageData, 0, PageSize) == PageSize)
                    {
                        IndexPage indexPage = new IndexPage(pageData, 0);

                        // The first DRAMEVAN file (guaranteed to exist) will have the header describing the stream(s)
                        if (sequenceParameters.Count == 0)
                        {
                            foreach (StreamDescription sd in indexPage.StreamDescriptions)
                            {
                                // Raised for every stream description up to and including the
                                // first H.264 or MJPEG video one, where the loop stops.
                                GetVideoSecondary(sd.Secondary, sd.PrivateData);
                                if (sd.Primary == MediaTypes.guidMediaType_Video)
                                {
                                    if (sd.Secondary == MediaTypes.guidMediaSubType_H264)
                                    {
                                        ExtractSPSPPS(sd.PrivateData, sequenceParameters, pictureParameters);
                                        break;
                                    }
                                    else if (sd.Secondary == MediaTypes.guidMediaSubType_VideoMJPEG)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        // shiftNeeded is the count of torn bytes that TraverseSegment left in
                        // buffer. It carries across pages within one file and restarts at zero for
                        // the next file.
                        long shiftNeeded = 0;
                        long offset = 0;
                        SegmentDataBuffer buffer = new SegmentDataBuffer();

                        while (fs.Read(pageData, 0, PageSize) > 0)
                        {
                            // This is added before parsing, so offset is the file position of the
                            // page just read. The first data page gives 524288, because the index
                            // page fills bytes 0 to 524287.
                            offset += PageSize;
                            for (int index = 0; index < pageData.Length; )
                            {
                                Segment seg = new Segment(pageData, index);
                                // File position just past this segment's header.
                                long firstSampleOffset = offset + index + Segment.Length;

                                if (!seg.IsValid)
                                {
                                    // An invalid segment of size zero ends the page, and any other
                                    // invalid segment is skipped by its size.
                                    if (seg.Size == 0)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        index += seg.Size;
                                        continue;
                                    }
                                }

                                // A segment with sequence 0 is parsed afresh only when no torn
                                // sample is pending.
                                if (buffer.IsEmpty && seg.Sequence == 0)
                                {
                                    // seg.DataSize is the real data size
                                    byte[] buf = new byte[seg.DataSize];
                                    Buffer.BlockCopy(pageData, index + Segment.Length, buf, 0, seg.DataSize);

                                    shiftNeeded = TraverseSegment(buf, buffer, fs, firstSampleOffset, false, shiftNeeded);
                                }

                                // A continuation segment joins the pending bytes with its own data
                                // so that the torn sample can be completed.
                                if (seg.IsSequence && buffer.HasData)
                                {
                                    var segmentData = buffer.CreateSegmentData(pageData, index + Segment.Length, seg.DataSize, firstSampleOffset);
                                    shiftNeeded = TraverseSegment(segmentData, buffer, fs, firstSampleOffset, true, shiftNeeded);
                                }
                                index += seg.Size;
                            }
                        }
                    }
                }

                // Fires once, after every file, with the parameter sets that were collected. Both
                // lists are empty if no H.264 header was found.
                Done(sequenceParameters, pictureParameters);
            }
            finally
            {
                // The listeners use each stream only while its samples are delivered, so all
                // are closed here.
                foreach (var stream in streams)
                    stream.Dispose();
            }
        }

        /// <summary>
        /// Extract the picture and sequence parameters from the DRAMEVAN binate private data field.
        /// </summary>
        /// <param name="privatedata"></param>
        /// <param name="sequenceParameters">List of 1 to n Sequence Parameter Sets, SPS, of which CLI and AXIS uses 1</param>
        /// <param name="pictureParameters">List of 64 Picture Parameter Sets, PPS, of which CLI and AXIS uses 1</param>
        private void ExtractSPSPPS(byte[] privatedata, List<byte[]> sequenceParameters, List<byte[]> pictureParameters)
        {
            // Two layouts are accepted, told apart by whether the data opens with the three-byte
            // 00 00 01 separator.
            int index = 0;

            if (true == IsNALSeparator(privatedata, index))
            {
                // AVCC concatenated with SPS and PPS (AVC extradata - the old fasion)
                int startSPS = index;
                // The PPS is taken to start at the last separator. Example: 00 00 01, then 10 SPS
                // bytes, then 00 00 01, then 4 PPS bytes (20 bytes in all) gives startPPS 13, so
                // the SPS is bytes 3 to 12 and the PPS is bytes 16 to 19.
                int startPPS = FindNALSeparator(privatedata);
                if (-1 == startPPS)
                    throw new ArgumentException("Unable to find PPS separator in private data");
                // These are equal only when the one separator found is the one at offset 0, which
                // leaves no PPS.
                if (startPPS == startSPS)
                    throw new ArgumentException("Missing PPS content in private data");

                // Extract SPS data
                startSPS += 3;
                // Because the SPS separator sits at offset 0, the SPS length is the PPS
                // separator's offset minus the three separator bytes.
                int lengthSPS = startPPS - 3;
                byte[] sps = new byte[lengthSPS];
                Buffer.BlockCopy(privatedata, startSPS, sps, 0, lengthSPS);

                // Extract PPS data
                startPPS += 3;
                int lengthPPS = privatedata.Length - startPPS;
                byte[] pps = new byte[lengthPPS];
                Buffer.BlockCopy(privatedata, startPPS, pps, 0, lengthPPS);

                sequenceParameters.Add(sps);
                pictureParameters.Add(pps);
            }
            else
            {
                // Externally specified AVCDecoderConfigurationRecord (new fangled, exactly one sps and one pps)
                ushort sizeSPS = (ushort)MediaParsers.BitConverterBE.ToUInt16(privatedata, 0);
                // The layout is a big-endian 16-bit SPS length, the SPS, a 16-bit PPS length, then
                // the PPS. With sizeSPS 10, the PPS length is read at offset 12 and the PPS is
                // copied from offset 14.
                ushort sizePPS = (ushort)MediaParsers.BitConverterBE.ToUInt16(privatedata, 2 + sizeSPS);

                // Extract SPS data
                byte[] sps = new byte[sizeSPS];
                Buffer.BlockCopy(privatedata, 2, sps, 0, sizeSPS);
                sequenceParameters.Add(sps);

                // Extract PPS data
                byte[] pps = new byte[sizePPS];
                Buffer.BlockCopy(privatedata, 2 + sizeSPS + 2, pps, 0, sizePPS);

                pictureParameters.Add(pps);
            }
        }


        /// <summary>
        /// Controls if data is consistent with an AVC NAL unit header.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool IsNALSeparator(byte[] data, int index)
        {
            // Reads three bytes from index, so index must be at least three bytes before the end
            // of data.
            return (0 == data[(index + 0)] && 0 == data[(index + 1)] && 1 == data[(index + 2)]);
        }

        /// <summary>
        /// Search for the last occurance of a AVC NAL unit header.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>-1 if not found.</returns>
        private int FindNALSeparator(byte[] data)
        {
            // Scans backward so that the highest separator offset wins; an array under three bytes
            // returns -1.
            for (int i = (data.Length - 1); i >= 2; --i)
            {
                if (IsNALSeparator(data, (i - 2)))
                {
                    return (i - 2);
                }
            }

            return -1;
        }


        /// <summary>
        /// Splits one segment's data into samples and returns how many trailing bytes were parked
        /// in segmentDataBuffer. It returns 0 when the data ends exactly on a sample boundary, and
        /// Start passes the result back in as shiftNeeded.
        /// </summary>
        private long TraverseSegment(byte[] buffer, SegmentDataBuffer segmentDataBuffer, FileStream fs,
            long firstSampleOffset, bool isSequence, long shiftNeeded)
        {
            for (int index = 0; index < buffer.Length;)
            {
                // Position of the sample's data after its Sample.Length header, moved back by
                // shiftNeeded, the byte count that the previous call parked.
                long offset = firstSampleOffset + index + Sample.Length - shiftNeeded;
                int space = buffer.Length - index;
                if (space >= Sample.Length) // Enough space for a header
                {
                    Sample sample = new Sample(buffer, index);
                    // A sample larger than a page is treated as corrupt and aborts reading with
                    // SegmentError.
                    if (sample.FullSize > PageSize)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat("Trying to create sample with an invalid size: {0}", sample.FullSize);
                        sb.AppendFormat(" - Index={0}, Space={1}", index, space);
                        throw new SegmentError(sb.ToString());
                    }
                    else if (space >= sample.FullSize) // In-page sample
                    {
                        // When a torn sample is being completed, offsets come from the buffer and
                        // the size is split into the parked first part and the rest of
                        // sample.Size. Otherwise one offset and one size describe the sample.
                        DeliverSample(sample, fs,
                            segmentDataBuffer.HasData ? segmentDataBuffer.SampleDataOffsets : new List<long> { offset },
                            segmentDataBuffer.HasData ? new List<int>{ segmentDataBuffer.SampleDataSizes[0],
                                sample.Size - segmentDataBuffer.SampleDataSizes[0] } : new List<int> { sample.Size });

                        segmentDataBuffer.Clear();
                        index += sample.FullSize;
                    }
                    else // Torn header or sample
                    {
                        // The whole sample does not fit, so the remainder is parked with its
                        // position and its length is returned.
                        segmentDataBuffer.Add(space, buffer, index, offset);
                        return space;
                    }
                }
                else // Torn header
                {
                    // Fewer than Sample.Length bytes are left, so even the header is parked.
                    segmentDataBuffer.Add(space, buffer, index, offset);
                    return space;
                }
            }

            return 0;
        }

        /// <summary>
        /// Reads only the index page, opening with FileShare.ReadWrite so that a file another
        /// process still holds open for writing can be read. Returns null when the file is shorter
        /// than one page.
        /// </summary>
        public static IndexPage GetRecordingFileIndexPage(string filepath)
        {
            IndexPage indexPage = null;

            using (FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                byte[] pageData = new byte[PageSize];
                if (fs.Read(pageData, 0, PageSize) == PageSize)
                {
                    indexPage = new IndexPage(pageData, 0);
                }
            }

            return indexPage;
        }

    }
}
