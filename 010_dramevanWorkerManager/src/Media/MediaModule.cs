using System;
using dramevanWorkerManager.Core;

namespace dramevanWorkerManager.Media
{
    public class MediaModule
    {
        protected static MediaManager _mediaManager = null;

        protected static Library _Library = null;
        public static Library getLibrary()
        {
            return _Library;
        }

        /// <summary>
        /// Publishes the trimmed path in the "dramevan-lib-path" environment variable on every call,
        /// even when the library is already loaded. A null path becomes an empty string, so the
        /// module is then looked up as "\dramevanWorkerManager.dll".
        /// </summary>
        public static bool Initialize(string libPath)
        {

            string sTrimmedLibPath;
            if (null == libPath)
            {
                sTrimmedLibPath = "";
            }
            else if (libPath.EndsWith("/") || libPath.EndsWith("\\"))
            {
                // Drops one trailing separator so the path is not doubled when the file name is
                // appended with a backslash.
                sTrimmedLibPath = libPath.Substring(0, libPath.Length - 1);
            }
            else
            {
                sTrimmedLibPath = libPath;
            }
            Environment.SetEnvironmentVariable("dramevan-lib-path", sTrimmedLibPath);
            // A second Initialize only refreshes the environment variable; the library is loaded
            // once until Shutdown.
            if (_Library != null) return true;
            _Library = LoadLibrary(sTrimmedLibPath);

            return !(null == _Library);
        }

        /// <summary>
        /// Returns false when nothing was loaded. Throws if the native module reports a failure on
        /// shutdown.
        /// </summary>
        public static bool Shutdown()
        {
            //Free the MediaManager for sane shutdown
            if (_Library == null) return false;

            lock (Library.Lock)
            {
                // Dropped under the library lock so GetMediaManager cannot hand out the old
                // manager while shutdown is in progress.
                _mediaManager = null;
            }

            int iResult = _Library.ModuleShutdown();
            _Library = null;
            Base.ThrowFailed(iResult);

            return true;
        }

        /// <summary>
        /// Lazily creates a single shared manager under the library lock. Returns null before
        /// Initialize.
        /// </summary>
        public static MediaManager GetMediaManager()
        {
            Library dll = _Library;
            if (dll == null) return null;
            lock(Library.Lock)
            {
                if (_mediaManager == null)
                {
                    IntPtr pMediaManager = IntPtr.Zero;
                    int iResult = dll.MediaManager_CoCreate(ref pMediaManager);
                    Base.ThrowFailed(iResult);

                    _mediaManager = new MediaManager(dll, pMediaManager);
                }
            }

            return _mediaManager;
        }

        protected static Library LoadLibrary(String _libraryPath)
        {
            lock (Library.Lock)
            {
                String sFile = _libraryPath + @"\dramevanWorkerManager.dll";
                Library library = Library.Create(sFile);

                //Initialize the module
                int iResult = library.ModuleInitialize();
                Base.ThrowFailed(iResult);

                return library;
            }
        }
    }
}
