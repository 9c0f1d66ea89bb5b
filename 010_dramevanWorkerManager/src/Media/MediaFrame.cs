/*
 * Copies one native media frame into a managed object. The constructor reads the frame's time,
 * size, type and index through the library handle, then copies the payload into a managed array.
 * After construction the properties only return those stored copies.
 */
using System;
using dramevanWorkerManager.Core;

namespace dramevanWorkerManager.Media
{
    public class MediaFrame
    {
        protected UInt64 _iTime;
        protected UInt32 _cbSize;
        private UInt32 _iType;
        private UInt32 _iIndex;
        protected byte[] _data;

        internal unsafe MediaFrame(Library dll, IntPtr ptr)
        {
            _iTime = dll.MediaFrame_Time(ptr);
            _cbSize = dll.MediaFrame_Size(ptr);
            _iType = dll.MediaFrame_FrameType(ptr);
            _iIndex = dll.MediaFrame_FrameIndex(ptr);

            // The array is sized from the native byte count. When that count is 0 the array is
            // empty, and fixed then yields a null pointer with a length of 0.
            _data = new byte[_cbSize];

            fixed (byte* pData = _data)
            {
                int iResult = dll.MediaFrame_GetData(ptr, pData, _cbSize);
                Base.ThrowFailed(iResult);
            }
        }

        public UInt64 Time
        {
            get { return _iTime; }
        }
        public int Size
        {
            get { return (int)_cbSize; }
        }
        public int Type
        {
            get { return (int)_iType; }
        }
        public int Index
        {
            get { return (int)_iIndex; }
        }
        public byte[] Data
        {
            get { return _data; }
        }
    }
}
