using System;
using System.Collections.Generic;
using System.IO;

namespace Dramevan.Storage
{
    // The recorded-video file: fixed-size pages (FileDescription.PageSize, normally 524288 bytes). Page 0 is the
    // IndexPage; the others are data pages, each filled with Segments. A Segment carries part of one stream's data
    // as Samples (header + payload); a sample that does not fit in its page continues in a Segment with
    // Sequence > 0 at the start of the next page. Unused page space is zero. All numbers are little-endian.
    // A page sent over HTTP is preceded by a PageHeader.

    /// <summary>The header of a page sent to the player: session, page number and page size (16 bytes).</summary>
    public class PageHeader
    {
        public const int Length = 16;
        private const uint Magic = 0x47505644; // "DVPG"

        public PageHeader() { }

        public PageHeader(byte[] buffer, int offset)
        {
            if (BitConverter.ToUInt32(buffer, offset) != Magic) throw new SegmentError("Not a page header");
            SessionId = BitConverter.ToInt32(buffer, offset + 4);
            PageId = BitConverter.ToInt32(buffer, offset + 8);
            Size = BitConverter.ToInt32(buffer, offset + 12);
        }

        public int SessionId { get; set; }
        public int PageId { get; set; }
        public int Size { get; set; }

        public byte[] GetBytes()
        {
            var bytes = new byte[Length];
            BitConverter.GetBytes(Magic).CopyTo(bytes, 0);
            BitConverter.GetBytes(SessionId).CopyTo(bytes, 4);
            BitConverter.GetBytes(PageId).CopyTo(bytes, 8);
            BitConverter.GetBytes(Size).CopyTo(bytes, 12);
            return bytes;
        }
    }

    /// <summary>The file's description at the start of the index page (40 bytes).</summary>
    public class FileDescription
    {
        public const int Length = 40;
        public const uint Magic = 0x58495644; // "DVIX"
        public const int DefaultPageSize = 524288;

        public int Version { get; set; } = 1;
        public int PageSize { get; set; } = DefaultPageSize;
        public ulong FirstTimeStamp { get; set; }
        public ulong LastTimeStamp { get; set; }
        public int StreamCount { get; set; }
        public int DataPageCount { get; set; }
    }

    /// <summary>One stream of the file: media type, subtype and the codec's private data (e.g. H.264 SPS/PPS).</summary>
    public class StreamDescription
    {
        public Guid Primary { get; set; }
        public Guid Secondary { get; set; }
        public byte[] PrivateData { get; set; } = new byte[0];
    }

    /// <summary>
    /// Page 0: the FileDescription; each stream as Primary (16), Secondary (16), private data length (4) and data;
    /// then the first timestamp of each data page (8 bytes each, FILETIME units).
    /// </summary>
    public class IndexPage
    {
        public IndexPage() { }

        public IndexPage(byte[] buffer, int offset)
        {
            if (BitConverter.ToUInt32(buffer, offset) != FileDescription.Magic) throw new SegmentError("Not an index page");
            FileDescription.Version = BitConverter.ToInt32(buffer, offset + 4);
            FileDescription.PageSize = BitConverter.ToInt32(buffer, offset + 8);
            FileDescription.StreamCount = BitConverter.ToInt32(buffer, offset + 12);
            FileDescription.FirstTimeStamp = BitConverter.ToUInt64(buffer, offset + 16);
            FileDescription.LastTimeStamp = BitConverter.ToUInt64(buffer, offset + 24);
            FileDescription.DataPageCount = BitConverter.ToInt32(buffer, offset + 32);
            var index = offset + FileDescription.Length;
            for (int i = 0; i < FileDescription.StreamCount; i++)
            {
                var guid = new byte[16];
                var description = new StreamDescription();
                Buffer.BlockCopy(buffer, index, guid, 0, 16); description.Primary = new Guid(guid);
                Buffer.BlockCopy(buffer, index + 16, guid, 0, 16); description.Secondary = new Guid(guid);
                description.PrivateData = new byte[BitConverter.ToInt32(buffer, index + 32)];
                Buffer.BlockCopy(buffer, index + 36, description.PrivateData, 0, description.PrivateData.Length);
                index += 36 + description.PrivateData.Length;
                StreamDescriptions.Add(description);
            }
            for (int i = 0; i < FileDescription.DataPageCount; i++, index += 8)
                PageTimeStamps.Add(BitConverter.ToUInt64(buffer, index));
        }

        public FileDescription FileDescription { get; } = new FileDescription();
        public List<StreamDescription> StreamDescriptions { get; } = new List<StreamDescription>();
        public List<ulong> PageTimeStamps { get; } = new List<ulong>();
        public ulong FirstTimeStamp => FileDescription.FirstTimeStamp;
        public ulong LastTimeStamp => FileDescription.LastTimeStamp;

        /// <summary>The data page (counted from 1, the page after the index) holding the timestamp: the last one starting at or before it.</summary>
        public int FindPagenumberFromTimestamp(ulong timestamp)
        {
            var page = 1;
            for (int i = 0; i < PageTimeStamps.Count && PageTimeStamps[i] <= timestamp; i++)
                page = i + 1;
            return page;
        }

        /// <summary>The page as it is stored (PageSize bytes).</summary>
        public byte[] GetBytes()
        {
            FileDescription.StreamCount = StreamDescriptions.Count;
            FileDescription.DataPageCount = PageTimeStamps.Count;
            var page = new byte[FileDescription.PageSize];
            using (var writer = new BinaryWriter(new MemoryStream(page)))
            {
                writer.Write(FileDescription.Magic); writer.Write(FileDescription.Version); writer.Write(FileDescription.PageSize);
                writer.Write(FileDescription.StreamCount); writer.Write(FileDescription.FirstTimeStamp); writer.Write(FileDescription.LastTimeStamp);
                writer.Write(FileDescription.DataPageCount); writer.Write(0);
                foreach (var description in StreamDescriptions)
                {
                    writer.Write(description.Primary.ToByteArray()); writer.Write(description.Secondary.ToByteArray());
                    writer.Write(description.PrivateData.Length); writer.Write(description.PrivateData);
                }
                foreach (var timestamp in PageTimeStamps) writer.Write(timestamp);
            }
            return page;
        }
    }

    /// <summary>
    /// The head of a run of one stream's data in a data page (16 bytes): stream id (from 1), sequence (0 = starts
    /// with a new sample, n = continues the sample split n pages back), data size, and a check word.
    /// The stream id TimeStampStream marks a segment holding one 8-byte timestamp.
    /// </summary>
    public class Segment
    {
        public const int Length = 16;
        public const uint TimeStampStream = 0xFFFFFFFF;
        private const uint Check = 0x5347564D;

        public Segment(uint stream, uint sequence, int dataSize) { Stream = stream; Sequence = sequence; DataSize = dataSize; IsValid = true; }

        public Segment(byte[] buffer, int index)
        {
            if (index + Length > buffer.Length) return;
            Stream = BitConverter.ToUInt32(buffer, index);
            Sequence = BitConverter.ToUInt32(buffer, index + 4);
            DataSize = BitConverter.ToInt32(buffer, index + 8);
            IsValid = Stream != 0 && DataSize >= 0 && index + Length + DataSize <= buffer.Length
                && BitConverter.ToUInt32(buffer, index + 12) == (Stream ^ Sequence ^ (uint)DataSize ^ Check);
        }

        public uint Stream { get; }
        public uint Sequence { get; }
        public int DataSize { get; }
        public bool IsValid { get; }
        public bool IsSequence => Sequence > 0;

        /// <summary>Header and data; 0 for the empty (zero) tail of a page.</summary>
        public int Size => Stream == 0 && DataSize == 0 ? 0 : Length + DataSize;

        public byte[] GetBytes()
        {
            var bytes = new byte[Length];
            BitConverter.GetBytes(Stream).CopyTo(bytes, 0);
            BitConverter.GetBytes(Sequence).CopyTo(bytes, 4);
            BitConverter.GetBytes(DataSize).CopyTo(bytes, 8);
            BitConverter.GetBytes(Stream ^ Sequence ^ (uint)DataSize ^ Check).CopyTo(bytes, 12);
            return bytes;
        }
    }

    /// <summary>The head of one media sample (24 bytes): payload size, flags (bit 0: key frame), start time (FILETIME units).</summary>
    public class Sample
    {
        public const int Length = 24;

        public Sample(int size, uint flags, ulong start) { Size = size; Flags = flags; Start = start; }

        public Sample(byte[] buffer, int index)
        {
            Size = BitConverter.ToInt32(buffer, index);
            Flags = BitConverter.ToUInt32(buffer, index + 4);
            Start = BitConverter.ToUInt64(buffer, index + 8);
            Duration = BitConverter.ToUInt64(buffer, index + 16);
        }

        public int Size { get; }
        public uint Flags { get; }
        public ulong Start { get; }
        public ulong Duration { get; set; }
        public bool IsKeyFrame => (Flags & 1) != 0;
        public int FullSize => Length + Size;

        public byte[] GetBytes()
        {
            var bytes = new byte[Length];
            BitConverter.GetBytes(Size).CopyTo(bytes, 0);
            BitConverter.GetBytes(Flags).CopyTo(bytes, 4);
            BitConverter.GetBytes(Start).CopyTo(bytes, 8);
            BitConverter.GetBytes(Duration).CopyTo(bytes, 16);
            return bytes;
        }
    }

    /// <summary>A data page as the player receives it: the header and the page's segments.</summary>
    public class DataPage
    {
        public DataPage(byte[] buffer, int offset)
        {
            Header = new PageHeader(buffer, offset - PageHeader.Length);
            Data = new byte[buffer.Length - offset];
            Buffer.BlockCopy(buffer, offset, Data, 0, Data.Length);
        }

        public PageHeader Header { get; }
        public byte[] Data { get; }
        public int Length => Data.Length;
        public int StartIndex { get; set; }

        /// <summary>The first segment after a timestamp segment at or past the time; -1 when there is none.</summary>
        public int FindIndexFromTimestamp(ulong timestamp)
        {
            for (int index = 0; index < Data.Length;)
            {
                var segment = new Segment(Data, index);
                if (!segment.IsValid || segment.Size == 0) return -1;
                index += segment.Size;
                if (segment.Stream == Segment.TimeStampStream && BitConverter.ToUInt64(Data, index - 8) >= timestamp) return index;
            }
            return -1;
        }

        /// <summary>The first segment that starts new samples (or, with includeSequences, any data segment).</summary>
        public int FindIndexForFirstDataBlock(bool includeSequences)
        {
            for (int index = 0; index < Data.Length;)
            {
                var segment = new Segment(Data, index);
                if (!segment.IsValid || segment.Size == 0) return Data.Length;
                if (segment.Stream != Segment.TimeStampStream && (includeSequences || !segment.IsSequence)) return index;
                index += segment.Size;
            }
            return Data.Length;
        }
    }

    public class SegmentError : Exception
    {
        public SegmentError(string message) : base(message) { }
    }

    /// <summary>
    /// The start of a sample cut off at the end of a segment, kept until the continuing segment arrives; it knows
    /// where in the file the two parts of the sample's payload lie.
    /// </summary>
    public class SegmentDataBuffer
    {
        private byte[] _data = new byte[0];

        public bool HasData => _data.Length > 0;
        public bool IsEmpty => !HasData;
        public List<long> SampleDataOffsets { get; } = new List<long>();
        public List<int> SampleDataSizes { get; } = new List<int>();

        /// <param name="space">Bytes left in the segment (a sample header, or part of one, and part of its payload).</param>
        /// <param name="position">File position of the payload's first byte.</param>
        public void Add(int space, byte[] buffer, int index, long position)
        {
            _data = new byte[space];
            Buffer.BlockCopy(buffer, index, _data, 0, space);
            SampleDataOffsets.Clear(); SampleDataSizes.Clear();
            SampleDataOffsets.Add(position);
            SampleDataSizes.Add(Math.Max(0, space - Sample.Length));
        }

        public void Clear()
        {
            _data = new byte[0];
            SampleDataOffsets.Clear(); SampleDataSizes.Clear();
        }

        /// <summary>The kept bytes followed by the continuing segment's data.</summary>
        public byte[] CreateSegmentData(byte[] buffer, int offset, int size)
        {
            var data = new byte[_data.Length + size];
            Buffer.BlockCopy(_data, 0, data, 0, _data.Length);
            Buffer.BlockCopy(buffer, offset, data, _data.Length, size);
            return data;
        }

        /// <param name="firstOffset">File position of the continuing segment's data: the rest of the payload starts there, after any missing header bytes.</param>
        public byte[] CreateSegmentData(byte[] buffer, int offset, int size, long firstOffset)
        {
            SampleDataOffsets.Add(firstOffset + Math.Max(0, Sample.Length - _data.Length));
            return CreateSegmentData(buffer, offset, size);
        }
    }
}
