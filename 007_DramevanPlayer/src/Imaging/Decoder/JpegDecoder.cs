using System;
using System.Text;
using System.Reflection;

using Interop.Core;

namespace Imaging.Decoder
{
    public class JpegDecoder : IDecoder
    {
        #region Exceptions

        public class Exception : System.Exception
        {
            protected int hrError;
            public Exception(int hr) { hrError = hr; }
            public int Error { get { return hrError; } }
        }

        protected static void ThrowFailed(int hr)
        {
            // Only negative HRESULT-style codes count as failures. Zero and positive values pass.
            if (0 > hr)
            {
                throw new Exception(hr);
            }
        }

        #endregion

        #region Fields

        // dll that contains the decoder functions
        protected DecoderLibrary _library;

        // pointer to decoder instance, obtain using decoder library
        protected IntPtr _pDecoder;

        #endregion

        #region Lifecycle

        // constructor
        // creates instance of JPEG decoder
        // throws exception if initialization failed
        public JpegDecoder(DecoderLibrary library)
        {
            _library = library;

            // _pDecoder is filled in natively. If creation fails, the exception leaves the object
            // partly built, and the finalizer still runs on it.
            int hr = _library.CreateDecoder(ref _pDecoder);
            ThrowFailed(hr);
        }

        // destructor
        ~JpegDecoder()
        {
            // Release runs on the finalizer thread, and the decoder has no other release path.
            if (IntPtr.Zero != _pDecoder)
                _library.Release(_pDecoder);
        }

        #endregion

        #region Methods

        // decode jpeg in byte[] format
        protected unsafe void _Decode(byte[] source, byte[] dest)
        {
            // The source stays pinned for both calls. The native side may keep the pointer passed
            // to InitializeDecoder until decoding is done.
            fixed (byte* pSource = source)
            {
                int hr = _library.InitializeDecoder(_pDecoder, pSource,
                    source.Length);
                ThrowFailed(hr);

                fixed (byte* pDest = dest)
                {
                    hr = _library.DecodeByte(_pDecoder, pDest, dest.Length);
                    ThrowFailed(hr);
                }
            }
        }

        // decode jpeg in int[] format
        protected unsafe void _Decode(byte[] source, int[] dest)
        {
            fixed (byte* pSource = source)
            {
                int hr = _library.InitializeDecoder(_pDecoder, pSource,
                    source.Length);
                ThrowFailed(hr);

                fixed (int* pDest = dest)
                {
                    // The native side takes a byte count, so the int length is scaled. For
                    // example, 100 ints gives 400 bytes.
                    int cbDest = dest.Length * 4; // 4 bytes per int
                    hr = _library.DecodeInt(_pDecoder, pDest, cbDest);
                    ThrowFailed(hr);
                }
            }
        }

        // decode and return decoded image; jpeg in byte[] format
        protected unsafe byte[] _DecodeToByte(byte[] source, out tProperties properties)
        {
            fixed (byte* pSource = source)
            {
                // initialize decoder with original picture
                int hr = _library.InitializeDecoder(_pDecoder, pSource,
                    source.Length);
                ThrowFailed(hr);

                // get properties - to indicate picture size
                hr = _library.GetProperties(_pDecoder, out properties);
                ThrowFailed(hr);

                // This holds four bytes per pixel. For example, 640x480 needs 1,228,800 bytes.
                byte[] dest = new byte[properties.cpWidth * properties.cpHeight * 4];

                fixed (byte* pDest = dest)
                {
                    hr = _library.DecodeByte(_pDecoder, pDest, dest.Length);
                    ThrowFailed(hr);
                }

                return dest;
            } // fixed (byte* pSource = source)
        }

        // decode and return decoded image; jpeg in int[] format
        protected unsafe int[] _DecodeToInt(byte[] source, out tProperties properties)
        {
            fixed (byte* pSource = source)
            {
                // initialize decoder with original picture
                int hr = _library.InitializeDecoder(_pDecoder, pSource,
                    source.Length);
                ThrowFailed(hr);

                // get properties - to indicate picture size
                hr = _library.GetProperties(_pDecoder, out properties);
                ThrowFailed(hr);

                // This uses one int per pixel, the same size as the byte variant.
                int[] dest = new int[properties.cpWidth * properties.cpHeight];

                fixed (int* pDest = dest)
                {
                    int cbDest = dest.Length * 4; // 4 bytes per int

                    hr = _library.DecodeInt(_pDecoder, pDest, cbDest);
                    ThrowFailed(hr);
                }

                return dest;
            }
        }

        // decode jpeg in byte[] format
        public void Decode(byte[] source, byte[] dest)
        {
            _Decode(source, dest);
        }

        // decode jpeg in int[] format
        public void Decode(byte[] source, int[] dest)
        {
            _Decode(source, dest);
        }

        // decode jpeg in byte[] format and return decoded image
        public byte[] DecodeToByte(byte[] source, out tProperties properties)
        {
            return _DecodeToByte(source, out properties);
        }

        // decode jpeg in int[] format
        public int[] DecodeToInt(byte[] source, out tProperties properties)
        {
            return _DecodeToInt(source, out properties);
        }

        #endregion
    }
}
