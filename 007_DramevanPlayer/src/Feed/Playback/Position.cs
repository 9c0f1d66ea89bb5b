using Dramevan.Storage;

namespace DramevanPlayer.Feed.Playback
{
    /// <summary>
    /// Where the reader stands in a recording made of several files (in start order): the current
    /// file and, once read, its index page.
    /// </summary>
    public class Position
    {
        private readonly string[] _files;
        private int _current;

        public Position(string[] files) { _files = files ?? new string[0]; }

        public bool HasFiles => _current < _files.Length;
        public string CurrentFileId => HasFiles ? _files[_current] : null;
        public uint PageSize { get; set; }

        /// <summary>The index page of the current file; null until it has been read.</summary>
        public IndexPage CurrentIndexPage { get; set; }

        /// <summary>Goes to the next file, whose index page is still to be read; false when there is none.</summary>
        public bool MoveForward()
        {
            if (!HasFiles) return false;
            _current++;
            CurrentIndexPage = null;
            return HasFiles;
        }

        /// <summary>
        /// The start time is not in the current file: goes to the next file. Its data page is known
        /// only once its index page is read, so this gives 0 (the reader then asks for that index page,
        /// whose first page also serves a start time that falls in the gap before the file).
        /// </summary>
        public int JumpToFileAndPage(ref ulong startTime)
        {
            MoveForward();
            return 0;
        }
    }

    public static class SegmentDataBufferExtensions
    {
        /// <summary>Keeps the cut-off start of a sample. The player reads pages, not files, so the sample's file position is not known (0).</summary>
        public static void Add(this SegmentDataBuffer buffer, int space, byte[] data, int index) { buffer.Add(space, data, index, 0); }
    }
}
