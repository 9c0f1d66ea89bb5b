namespace DirectoryLib.Model
{
    public class MediaResolution
    {
        private uint _width;
        private uint _height;

        /// <summary>
        /// The width is in the high 32 bits and the height in the low 32 bits, as in
        /// MF_MT_FRAME_SIZE. For example, 0x00000280000001E0 gives 640x480.
        /// </summary>
        public MediaResolution(ulong frameSize)
        {
            _width = (uint)(frameSize >> 32);
            _height = (uint)(frameSize);
        }

        public uint Width
        {
            get { return _width; }
        }

        public uint Height
        {
            get { return _height; }
        }
    }
}
