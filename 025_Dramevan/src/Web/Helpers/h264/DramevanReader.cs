using System;
using System.Collections.Generic;
using System.IO;
using dramevanWorkerManager.Media;
using Dramevan.Storage;
using MediaParsers;

namespace Dramevan.Web.Helpers.h264
{
    public class DramevanReader
    {
        /// <summary>
        /// Occurs when a sample has been parsed.
        /// </summary>
        public event DeliverSampleHandler DeliverSample;
        /// <summary>
        /// Occurs when all files have been processed.
        /// </summary>
        public event DoneHandler Done;
        /// <summary>
        /// Occurs when processing of a file has started.
        /// </summary>
        public event StartSequenceHandler StartSequence;
        /// <summary>
        /// Initializes a new instance of the <see cref="DramevanReader"/> class
        /// with an array of files to read.
        /// </summary>
        /// <param name="paths">Files to read.</param>
        public DramevanReader(string[] paths)
        {
            this.paths = paths;
        }

        /// <summary>
        /// Gets the page size used in DRAMEVAN files.
        /// </summary>
        public static int PageSize
        {
            get { return 524288; }
        }

        /// <summary>
        /// Starts processing the selected files.
        /// </summary>
        public void Start()
        {
            var fileStreams = new List<FileStream>();
            var sequenceParameters = new List<byte[]>();
            var pictureParameters = new List<byte[]>();

            try
            {
                foreach (var path in paths)
                {
                    var fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                    fileStreams.Add(fs);
                    StartSequence();

                    var buffer = new byte[PageSize];
                    if (fs.Read(buffer, 0, PageSize) != PageSize)
                        continue;

                    var indexPage = new IndexPage(buffer, 0);
                    if (sequenceParameters.Count == 0)
                    {
                        foreach (var desc in indexPage.StreamDescriptions)
                        {
                            if (desc.Primary != MediaTypes.guidMediaType_Video)
                                continue;

                            // Found video stream description
                            ExtractSPSPPS(desc.PrivateData, sequenceParameters, pictureParameters);
                            break;
                        }
                    }

                    var fileOffset = 0L;
                    var shiftNeeded = 0L;
                    var segmentDataBuffer = new SegmentDataBuffer();
                    while (fs.Read(buffer, 0, PageSize) > 0)
                    {
                        fileOffset += PageSize;
                        for (int index = 0; index < buffer.Length; )
                        {
                            var segment = new Segment(buffer, index);
                            var firstSampleOffset = fileOffset + index + Segment.Length;
                            if (segment.IsValid == false)
                            {
                                // Invalid segment
                                break;
                            }
                            if (segmentDataBuffer.IsEmpty && segment.Sequence == 0)
                            {
                                // Extract video data
                                var videodata = new byte[segment.DataSize];
                                Buffer.BlockCopy(buffer, index + Segment.Length, videodata, 0, segment.DataSize);
                                shiftNeeded = TraverseSegment(videodata, segmentDataBuffer, fs, firstSampleOffset, false, shiftNeeded);
                            }

                            if (segment.IsSequence && segmentDataBuffer.HasData)
                            {
                                var videodata = segmentDataBuffer.CreateSegmentData(buffer, index + Segment.Length, segment.DataSize, firstSampleOffset);
                                shiftNeeded = TraverseSegment(videodata, segmentDataBuffer, fs, firstSampleOffset, true, shiftNeeded);
                            }
                            index += segment.Size;
                        }
                    }
                }
                Done(sequenceParameters, pictureParameters);
            }
            finally
            {
                // The listeners use each stream only while its samples are delivered, so all
                // are closed here.
                foreach (var stream in fileStreams)
                    stream.Dispose();
            }
        }

        /// <summary>
        /// Extracts SPS and PPS from the private data field.
        /// </summary>
        /// <param name="privatedata">NAL messages or AvcConfig structure.</param>
        /// <param name="sequenceParameters">List of SPS.</param>
        /// <param name="pictureParameters">List of PPS.</param>
        private void ExtractSPSPPS(byte[] privatedata, List<byte[]> sequenceParameters, List<byte[]> pictureParameters)
        {
            if (IsNALSeparator(privatedata, 0))
            {
                // Boot strapped data
                int srcIndex = 0;
                int length = 0;
                int dstIndex = 0;

                int endIndex = FindNALSeparator(privatedata);
                if (endIndex == -1)
                    throw new ArgumentException("Unable to find PPS separator in private data");
                else if (endIndex == srcIndex)
                    throw new ArgumentException("Missing PPS content in private data");

                // Copy SPS
                srcIndex += 3;
                length = endIndex - 3;
                var spsdata = new byte[length];
                Buffer.BlockCopy(privatedata, srcIndex, spsdata, dstIndex, length);

                // Copy PPS
                endIndex += 3;
                length = privatedata.Length - endIndex;
                var ppsdata = new byte[length];
                Buffer.BlockCopy(privatedata, endIndex, ppsdata, dstIndex, length);

                sequenceParameters.Add(spsdata);
                pictureParameters.Add(ppsdata);
            }
            else
            {
                // Define config struct
                ushort spsLength = BitConverterBE.ToUInt16(privatedata, 0);
                ushort ppsLength = BitConverterBE.ToUInt16(privatedata, spsLength + 2);

                // Copy SPS
                var spsdata = new byte[spsLength];
                Buffer.BlockCopy(privatedata, 2, spsdata, 0, spsLength);
                sequenceParameters.Add(spsdata);

                // Copy PPS
                var ppsdata = new byte[ppsLength];
                Buffer.BlockCopy(privatedata, 2 + spsLength + 2, ppsdata, 0, ppsLength);
                pictureParameters.Add(ppsdata);
            }
        }

        /// <summary>
        /// Checks whether the byte array at the given index is a separator
        /// prefixing a NAL message.
        /// </summary>
        /// <param name="data">Byte array.</param>
        /// <param name="index">Index in array to verify.</param>
        /// <returns>Whether the indexed location and the two subsequent bytes contain a NAL separator.</returns>
        private bool IsNALSeparator(byte[] data, int index)
        {
            return (data[index] == 0 && data[index + 1] == 0 && data[index + 2] == 1);

        }

        /// <summary>
        /// Finds the first NAL separator in a byte array
        /// from the end of the array towards the start.
        /// </summary>
        /// <param name="data">Byte array to search.</param>
        /// <returns>Index of last NAL separator in array, -1 if not found.</returns>
        private int FindNALSeparator(byte[] data)
        {
            for (int i = data.Length - 1; i >= 2; --i)
            {
                if (IsNALSeparator(data, i - 2))
                    return i - 2;
            }
            return -1;
        }

        /// <summary>
        /// Traverses a Segment data array and identifies any Samples
        /// in the array. The method will collaborate with an instance
        /// of the <see cref="SegmentDataBuffer"/> class to keep
        /// track of previously traversed data.
        /// </summary>
        /// <param name="buffer">Buffer containing bytes to traverse.</param>
        /// <param name="segmentDataBuffer">Segment data buffer collaborator.</param>
        /// <param name="fs">Filestream to read from.</param>
        /// <param name="firstSampleOffset">File offset of first sample.</param>
        /// <param name="isSequence">Whether the buffer is a continuation of sequence of a segment
        /// from a previously traversed part of a file.</param>
        /// <param name="shiftNeeded">Used to calculate samples offset from sequences.</param>
        /// <returns>Amount of bytes remaining in buffer.</returns>
        private long TraverseSegment(
            byte[] buffer, 
            SegmentDataBuffer segmentDataBuffer, 
            FileStream fs, 
            long firstSampleOffset, 
            bool isSequence,
            long shiftNeeded)
        {
            for (int idx = 0; idx < buffer.Length; )
            {
                var pos = firstSampleOffset + idx + Sample.Length - shiftNeeded;
                var space = buffer.Length - idx;
                if (space >= Sample.Length)
                {
                    Sample sample = new Sample(buffer, idx);
                    if (sample.FullSize > PageSize)
                    {
                        // Border condition indicates possible invalid sample
                        var message = new System.Text.StringBuilder();
                        message.AppendFormat(
                            "Trying to create sample with an invalid size: {0}",
                            sample.FullSize);
                        message.AppendFormat(
                            " - Index={0}, Space={1}",
                            idx, space);
                        throw new SegmentError(message.ToString());
                    }
                    if (space >= sample.FullSize)
                    {
                        DeliverSample(
                            sample,
                            fs,
                            segmentDataBuffer.HasData
                                ? segmentDataBuffer.SampleDataOffsets
                                : new List<long>() { pos },
                            segmentDataBuffer.HasData
                                ? new List<int>() { segmentDataBuffer.SampleDataSizes[0] , sample.Size - segmentDataBuffer.SampleDataSizes[0] }
                                : new List<int>() { sample.Size });
                        segmentDataBuffer.Clear();
                        idx += sample.FullSize;
                    }
                    else
                    {
                        segmentDataBuffer.Add(space, buffer, idx, pos);
                        return space;
                    }
                }
                else
                {
                    segmentDataBuffer.Add(space, buffer, idx, pos);
                    return space;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns an IndexPage object for the supplied filepath
        /// </summary>
        /// <param name="filepath">File path</param>
        /// <returns>IndexPage or null if a full index page could not be read</returns>
        public static IndexPage GetRecordingFileIndexPage(string filepath)
        {
            IndexPage indexPage = null;
            using (FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var buffer = new byte[PageSize];
                if (fs.Read(buffer, 0, PageSize) == PageSize)
                {
                    indexPage = new IndexPage(buffer, 0);
                }
               
            }
            return indexPage;
        }

        #region Fields
        private string[] paths; 
        #endregion
    }
}
