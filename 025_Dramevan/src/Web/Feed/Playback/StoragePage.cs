/*
 * Holds one page of stored data for playback, with a header area at the front of the buffer. The
 * constructor queues the page numbers to visit. For each page the caller calls MoveToNextPage,
 * Initialize to set how many bytes remain, Update after each read and WriteHeader to stamp the
 * header. ShouldWeSeek compares the current page with the one saved by UpdatePage to decide
 * whether reading is contiguous.
 */
using System;
using System.Collections.Generic;
using Dramevan.Storage;

namespace Dramevan.Web.Feed.Playback
{
    public class StoragePage
    {
        private readonly byte[] _buffer;
        private long _read;
        private long _offset;
        private int _pageNumber;
        private readonly PageHeader _header = new PageHeader();
        private readonly Queue<int> _pageNumbers = new Queue<int>();
        private int _nextPageNumber = -1;

        public StoragePage(int size, int[] pageNumbers, int session)
        {
            // Room for the header followed by one page of data.
            _buffer = new byte[size + PageHeader.Length];
            _header.SessionId = session;
            _header.Size = size;

            foreach (var page in pageNumbers)
            {
                _pageNumbers.Enqueue(page);
            }
        }

        public PageHeader Header
        {
            get { return _header; }
        }

        public byte[] Buffer
        {
            get { return _buffer; }
        }

        public long Offset
        {
            get { return _offset; }
        }

        public long Capacity
        {
            get { return _read; }
        }

        public bool HasCapacity
        {
            get { return _read > 0; }
        }

        public bool HasFinished
        {
            get { return _read <= 0; }
        }

        public int PageNumber
        {
            get { return _pageNumber; }
        }

        public bool HasMorePages
        {
            get { return _pageNumbers.Count > 0; }
        }

        public long PagePosition
        {
            get { return ((long)PageNumber*Header.Size); }
        }

        public bool ShouldWeSeek
        {
            get {
                // Example: after UpdatePage recorded page 4, page 5 needs no seek, while page 7,
                // or any page before the first UpdatePage, does.
                return (_nextPageNumber == -1) || ((_nextPageNumber + 1) != PageNumber);
            }
        }

        public void Initialize(long fileSize, long filePosition, long fileOffset)
        {
            // Example: fileSize 1,000, fileOffset 0, filePosition 900 and page size 256 give 100
            // bytes available, so _read is 100 and this final page is partial.
            long availableSpace = fileSize + fileOffset - filePosition;
            _read = availableSpace > Header.Size ? Header.Size : availableSpace;
            // Data is written after the header bytes, which WriteHeader fills.
            _offset = PageHeader.Length;
            for (int i = 0; i < _buffer.Length; i++) _buffer[i] = 0;
        }

        public void Update(int read)
        {
            _read -= read;
            _offset += read;
        }

        public void UpdatePage()
        {
            _nextPageNumber = PageNumber;
        }

        public void WriteHeader()
        {
            var bytes = _header.GetBytes();
            System.Buffer.BlockCopy(bytes, 0, Buffer, 0, bytes.Length);
        }

        public void MoveToNextPage()
        {
            // Callers should check HasMorePages first; an empty queue throws.
            if (!HasMorePages) throw new ArgumentException("No more pages");
            _pageNumber = _pageNumbers.Dequeue();
        }
    }
}
