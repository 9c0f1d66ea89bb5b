using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;

using Interop.Core;

namespace Imaging.Decoder
{
    public class DecoderFactory
    {
        // function to dynamically create IDecoder instance
        public delegate IDecoder tFnFactory();

        // dll instance
        protected static DecoderLibrary _library;

        // dynamic function to create IDecoder instance
        protected static tFnFactory _factory;

        // function to create IDecoder instance using dll
        protected static IDecoder _LibraryFactory()
        {
            return new JpegDecoder(_library);
        }

        // initialize factory: either use pre-initialized, hard-code function or create dll on the fly
        public static bool Initialize(string lib, tFnFactory fallback)
        {
            if (null != lib)
            {
                try
                {
                    _library = DecoderLibrary.Create(lib);
                    _factory = _LibraryFactory;
                    
                    return true; // success
                }
                catch
                {
                    // do nothing
                }
            }

            _factory = fallback;

            return false; // failed
        }

        /// <summary>
        /// Throws NullReferenceException if Initialize was never called, or if it was called with a
        /// null fallback and the library failed.
        /// </summary>
        public static IDecoder Create()
        {
            return _factory();
        }
    }

    public class DecoderLibrary : LibraryImport
    {
        #region Delegates

        // int Decoder_Create(void** pDecoder);
        public delegate int tFn_Decoder_Create(ref IntPtr pDecoder);

        // int Decoder_Initialize(
        //  IDecoder* pDecoder, 
        //  const byte* pSource, 
        //  int cbSource);
        public unsafe delegate int tFn_Decoder_Initialize(
            IntPtr pDecoder,
            byte* pSource,
            int cbSource);


        // int Decoder_Decode(
        //  IDecoder* pDecoder, 
        //  int* pDest,
        //  int cbDest);
        public unsafe delegate int tFn_Decoder_DecodeInt(
            IntPtr pDecoder,
            int* pDest,
            int cbDest);

        // int Decoder_Decode(
        //  IDecoder* pDecoder, 
        //  byte* pDest,
        //  int cbDest);
        public unsafe delegate int tFn_Decoder_DecodeByte(
            IntPtr pDecoder,
            byte* pDest,
            int cbDest);

        // int Decoder_GetProperties(IDecoder* pDecoder, out tProperties properties)
        public delegate int tFn_Decoder_GetProperties(
            IntPtr pDecoder,
            out tProperties properties);


        // int Decoder_Release(IDecoder* pDecoder)
        public delegate int tFn_Decoder_Release(IntPtr pDecoder);

        #endregion

        #region Fields

        // decorate each DLL function that needs to be imported with LibraryImportAttribute
        [LibraryImport("Decoder_Create")]
        protected tFn_Decoder_Create _fn_Decoder_Create;

        [LibraryImport("Decoder_Initialize")]
        protected tFn_Decoder_Initialize _fn_Decoder_Initialize;

        [LibraryImport("Decoder_GetProperties")]
        protected tFn_Decoder_GetProperties _fn_Decoder_GetProperties;

        /// <summary>
        /// Both decode delegates bind the same export, so it must accept any buffer through a byte
        /// count.
        /// </summary>
        [LibraryImport("Decoder_Decode")]
        protected tFn_Decoder_DecodeByte _fn_Decoder_DecodeByte;

        [LibraryImport("Decoder_Decode")]
        protected tFn_Decoder_DecodeInt _fn_Decoder_DecodeInt;

        [LibraryImport("Decoder_Release")]
        protected tFn_Decoder_Release _fn_Decoder_Release;

        protected static DecoderLibrary _default;

        #endregion

        #region Accessors

        public tFn_Decoder_Create CreateDecoder
        {
            get { return _fn_Decoder_Create; }
        }

        public tFn_Decoder_Initialize InitializeDecoder
        {
            get { return _fn_Decoder_Initialize; }
        }

        public tFn_Decoder_GetProperties GetProperties
        {
            get { return _fn_Decoder_GetProperties; }
        }

        public tFn_Decoder_DecodeByte DecodeByte
        {
            get { return _fn_Decoder_DecodeByte; }
        }

        public tFn_Decoder_DecodeInt DecodeInt
        {
            get { return _fn_Decoder_DecodeInt; }
        }

        public tFn_Decoder_Release Release
        {
            get { return _fn_Decoder_Release; }
        }

        #endregion

        #region Methods

        // instantiate DLL and initialize function pointers
        // will throw Exception if DLL could not be accessed
        // will throw Exception if a function could not be found
        // will also assign default instance
        public static DecoderLibrary Create(string file)
        {
            // auto detect the architecture
            if (null == file)
            {
                // IntPtr.Size is 8 in a 64-bit process, so the DLL chosen matches the process
                // bitness.
                if (8 == IntPtr.Size)
                {
                    file = "dramevanJpgDc64.dll";
                }
                else
                {
                    file = "dramevanJpgDc32.dll";
                }
            }

            DecoderLibrary lib = new DecoderLibrary();

            // The instance binds its own non-public fields, which covers every
            // LibraryImport-decorated delegate.
            lib.Initialize(lib, file, // <-- dll
                BindingFlags.Instance | BindingFlags.NonPublic |
                BindingFlags.FlattenHierarchy);


            // Only the first library created becomes the default. Later calls with another file do
            // not replace it.
            if (null == _default) _default = lib;

            return lib;
        }

        public static DecoderLibrary Default
        {
            get { return _default; }
        }

        /// <summary>
        /// Loads the architecture-matching DLL once and then reuses it.
        /// </summary>
        public static DecoderLibrary Create()
        {
            if (null == _default)
                _default = Create(null);

            return _default;
        }

        #endregion

    }
}
