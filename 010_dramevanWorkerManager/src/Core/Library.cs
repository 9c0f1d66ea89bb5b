/*
 * Binds a native library's exported functions to managed delegates. Each delegate-typed field
 * carries a LibraryImportAttribute naming an export. Create loads the library and, through
 * LibraryImport.Initialize, looks up every tagged field by that name and stores a delegate for it.
 * The internal properties then hand these delegates to the rest of the assembly, which calls
 * native code through them. The nested delegate types fix each export's signature, and the three
 * StdCall callback types are the shapes native code calls back into. One static lock object is
 * shared for callers to serialize native calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using jalderia.utilities.process;

namespace dramevanWorkerManager.Core
{
    /// <summary>
    /// Adds no constructor, so the implicit one leaves every delegate field null until Create binds
    /// it.
    /// </summary>
    public class Library : LibraryImport
    {
        // Base
        [LibraryImportAttribute("Base_Addref")]
        private tFn_Base_Addref _fnBase_Addref = null;

        /// <summary>
        /// Each attribute name must match an export of the loaded library exactly; if
        /// GetProcAddress cannot find any one of them, _AssignFunction throws and Create fails.
        /// </summary>
        [LibraryImportAttribute("Base_Release")]
        private tFn_Base_Release _fnBase_Release = null;

        // Module
        [LibraryImportAttribute("ModuleInitialize")]
        private tFn_ModuleInitialize _fnModuleInitialize = null;

        [LibraryImportAttribute("ModuleShutdown")]
        private tFn_ModuleShutdown _fnModuleShutdown = null;

        // MediaManager
        [LibraryImportAttribute("MediaManager_CoCreate")]
        private tFn_MediaManager_CoCreate _fnMediaManager_CoCreate = null;

        // MediaSource
        [LibraryImportAttribute("MediaSource_CoCreateBegin")]
        internal tFn_MediaSource_CoCreateBegin _fnMediaSource_CoCreateBegin = null;

        /// <summary>
        /// _fnMediaSource_CoCreateBegin above is internal while its neighbours are private; both
        /// count as NonPublic, so Create's binding flags still find and fill it.
        /// </summary>
        [LibraryImportAttribute("MediaSource_CoCreateEnd")]
        private tFn_MediaSource_CoCreateEnd _fnMediaSource_CoCreateEnd = null;

        [LibraryImportAttribute("MediaSource_EndGetInitializeResult")]
        private tFn_MediaSource_EndGetInitializeResult _fnMediaSource_EndGetInitializeResult = null;

        [LibraryImportAttribute("MediaSource_Close")]
        private tFn_MediaSource_Close _fnMediaSource_Close = null;

        [LibraryImportAttribute("MediaSource_AddCallback")]
        private tFn_MediaSource_AddCallback _fnMediaSource_AddCallback = null;

        [LibraryImportAttribute("MediaSource_AddStatusCallback")]
        private tFn_MediaSource_AddStatusCallback _fnMediaSource_AddStatusCallback = null;

        [LibraryImportAttribute("MediaSource_SetProperties")]
        private tFn_MediaSource_SetProperties _fnMediaSource_SetProperties = null;

        [LibraryImportAttribute("MediaSource_GetPrivateData")]
        private tFn_MediaSource_GetPrivateData _fnMediaSource_GetPrivateData = null;

        [LibraryImportAttribute("MediaSource_GetPrimaryAndSecondaryType")]
        private tFn_MediaSource_GetPrimaryAndSecondaryType _fnMediaSource_GetPrimaryAndSecondaryType = null;

        /// <summary>
        /// Recording start and stop are each split into a Begin and an End export, like source
        /// creation; the Begin delegates take a tFnOnResult and the End delegates take a result
        /// pointer.
        /// </summary>
        [LibraryImportAttribute("MediaSource_StartRecordingBegin")]
        private tFn_MediaSource_StartRecordingBegin _fnMediaSource_StartRecordingBegin = null;

        [LibraryImportAttribute("MediaSource_StartRecordingEnd")]
        private tFn_MediaSource_StartRecordingEnd _fnMediaSource_StartRecordingEnd = null;

        [LibraryImportAttribute("MediaSource_StopRecordingBegin")]
        private tFn_MediaSource_StopRecordingBegin _fnMediaSource_StopRecordingBegin = null;

        [LibraryImportAttribute("MediaSource_StopRecordingEnd")]
        private tFn_MediaSource_StopRecordingEnd _fnMediaSource_StopRecordingEnd = null;

        // MediaFrame
        [LibraryImportAttribute("MediaFrame_Time")]
        private tFn_MediaFrame_Time _fnMediaFrame_Time = null;

        [LibraryImportAttribute("MediaFrame_FrameType")]
        private tFn_MediaFrame_FrameType _fnMediaFrame_FrameType = null;

        [LibraryImportAttribute("MediaFrame_FrameIndex")]
        private tFn_MediaFrame_FrameIndex _fnMediaFrame_FrameIndex = null;

        [LibraryImportAttribute("MediaFrame_Size")]
        private tFn_MediaFrame_Size _fnMediaFrame_Size = null;

        [LibraryImportAttribute("MediaFrame_GetData")]
        private tFn_MediaFrame_GetData _fnMediaFrame_GetData = null;

        // DSDeviceDB
        [LibraryImportAttribute("DSDeviceDB_CoCreate")]
        private tFn_DSDeviceDB_CoCreate _fnDSDeviceDB_CoCreate = null;

        [LibraryImportAttribute("DSDeviceDB_GetVideoData")]
        private tFn_DSDeviceDB_GetVideoData _fnDSDeviceDB_GetVideoData = null;

        [LibraryImportAttribute("DSDeviceDB_SetVideoData")]
        private tFn_DSDeviceDB_SetVideoData _fnDSDeviceDB_SetVideoData = null;

        [LibraryImportAttribute("DSDeviceDB_GetAudioData")]
        private tFn_DSDeviceDB_GetAudioData _fnDSDeviceDB_GetAudioData = null;

        [LibraryImportAttribute("DSDeviceDB_SetAudioData")]
        private tFn_DSDeviceDB_SetAudioData _fnDSDeviceDB_SetAudioData = null;

        // Video Encoder Selection
        [LibraryImportAttribute("GetCudaEncoderState")]
        private tFn_GetCudaEncoderState _fnGetCudaEncoderState = null;
        
        // NV Graphics Driver Detection
        [LibraryImportAttribute("CheckNVidiaGraphicsDriver")]
        private tFn_CheckNVidiaGraphicsDriver _fnCheckNVidiaGraphicsDriver = null;

        /// <summary>
        /// Each getter returns its field as is; the value is null until Create has bound it, and
        /// invoking a null delegate throws NullReferenceException.
        /// </summary>
        internal tFn_Base_Addref Addref
        {
            get
            {
                return _fnBase_Addref;
            }
        }

        internal tFn_Base_Release Release
        {
            get
            {
                return _fnBase_Release;
            }
        }

        // Module
        internal tFn_ModuleInitialize ModuleInitialize
        {
            get
            {
                return _fnModuleInitialize;
            }
        }

        internal tFn_ModuleShutdown ModuleShutdown
        {
            get
            {
                return _fnModuleShutdown;
            }
        }

        internal tFn_MediaManager_CoCreate MediaManager_CoCreate
        {
            get
            {
                return _fnMediaManager_CoCreate;
            }
        }

        // MediaSource
        internal tFn_MediaSource_CoCreateBegin MediaSource_CoCreateBegin
        {
            get
            {
                return _fnMediaSource_CoCreateBegin;
            }
        }

        internal tFn_MediaSource_CoCreateEnd MediaSource_CoCreateEnd
        {
            get
            {
                return _fnMediaSource_CoCreateEnd;
            }
        }

        internal tFn_MediaSource_EndGetInitializeResult MediaSource_EndGetInitializeResult
        {
            get
            {
                return _fnMediaSource_EndGetInitializeResult;
            }
        }

        internal tFn_MediaSource_Close MediaSource_Close
        {
            get
            {
                return _fnMediaSource_Close;
            }
        }

        internal tFn_MediaSource_AddCallback MediaSource_AddCallback
        {
            get
            {
                return _fnMediaSource_AddCallback;
            }
        }

        internal tFn_MediaSource_AddStatusCallback MediaSource_AddStatusCallback
        {
            get
            {
                return _fnMediaSource_AddStatusCallback;
            }
        }

        internal tFn_MediaSource_SetProperties MediaSource_SetProperties
        {
            get
            {
                return _fnMediaSource_SetProperties;
            }
        }

        internal tFn_MediaSource_GetPrivateData MediaSource_GetPrivateData
        {
            get
            {
                return _fnMediaSource_GetPrivateData;
            }
        }

        internal tFn_MediaSource_GetPrimaryAndSecondaryType MediaSource_GetPrimaryAndSecondaryType
        {
            get
            {
                return _fnMediaSource_GetPrimaryAndSecondaryType;
            }
        }

        internal tFn_MediaSource_StartRecordingBegin MediaSource_StartRecordingBegin
        {
            get
            {
                return _fnMediaSource_StartRecordingBegin;
            }
        }

        internal tFn_MediaSource_StartRecordingEnd MediaSource_StartRecordingEnd
        {
            get
            {
                return _fnMediaSource_StartRecordingEnd;
            }
        }

        internal tFn_MediaSource_StopRecordingBegin MediaSource_StopRecordingBegin
        {
            get
            {
                return _fnMediaSource_StopRecordingBegin;
            }
        }

        internal tFn_MediaSource_StopRecordingEnd MediaSource_StopRecordingEnd
        {
            get
            {
                return _fnMediaSource_StopRecordingEnd;
            }
        }

        // MediaFrame
        internal tFn_MediaFrame_Time MediaFrame_Time
        {
            get
            {
                return _fnMediaFrame_Time;
            }
        }

        internal tFn_MediaFrame_FrameType MediaFrame_FrameType
        {
            get
            {
                return _fnMediaFrame_FrameType;
            }
        }

        internal tFn_MediaFrame_FrameIndex MediaFrame_FrameIndex
        {
            get
            {
                return _fnMediaFrame_FrameIndex;
            }
        }

        internal tFn_MediaFrame_Size MediaFrame_Size
        {
            get
            {
                return _fnMediaFrame_Size;
            }
        }

        internal tFn_MediaFrame_GetData MediaFrame_GetData
        {
            get
            {
                return _fnMediaFrame_GetData;
            }
        }

        // DSDeviceDB
        internal tFn_DSDeviceDB_CoCreate DSDeviceDB_CoCreate
        {
            get
            {
                return _fnDSDeviceDB_CoCreate;
            }
        }

        internal tFn_DSDeviceDB_GetVideoData DSDeviceDB_GetVideoData
        {
            get
            {
                return _fnDSDeviceDB_GetVideoData;
            }
        }

        internal tFn_DSDeviceDB_SetVideoData DSDeviceDB_SetVideoData
        {
            get
            {
                return _fnDSDeviceDB_SetVideoData;
            }
        }

        internal tFn_DSDeviceDB_GetAudioData DSDeviceDB_GetAudioData
        {
            get
            {
                return _fnDSDeviceDB_GetAudioData;
            }
        }

        internal tFn_DSDeviceDB_SetAudioData DSDeviceDB_SetAudioData
        {
            get
            {
                return _fnDSDeviceDB_SetAudioData;
            }
        }

        // Video Encoder Selection
        internal tFn_GetCudaEncoderState GetCudaEncoderState
        {
            get
            {
                return _fnGetCudaEncoderState;
            }
        }
        
        // NV Graphics Driver Detection
        internal tFn_CheckNVidiaGraphicsDriver CheckNVidiaGraphicsDriver
        {
            get
            {
                return _fnCheckNVidiaGraphicsDriver;
            }
        }

        /// <summary>
        /// Static, so one lock is shared by every Library instance and every caller;
        /// DirectShowDeviceDatabase holds it around each native call it makes.
        /// </summary>
        private static Object _libraryLock = new Object();

        internal static Object Lock
        {
            get
            {
                return _libraryLock;
            }
        }

        /// <summary>
        /// Loads the library named by the argument and then binds every tagged field; either step
        /// throws on failure, so a Library returned from here has all its tagged fields set.
        /// </summary>
        internal static Library Create(String library)
        {
            Library Lib = new Library();
            // Instance | NonPublic returns the private and internal fields declared here, which
            // covers every tagged field, and fields without the attribute are passed over; the
            // same object is both the LibraryImport doing the loading and the target being filled.
            Lib.Initialize(Lib, library, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
            return Lib;
        }

        // Functions

        // Module
        internal delegate int tFn_ModuleInitialize();

        /// <summary>
        /// The export delegates return a status int; DirectShowDeviceDatabase.Initialize passes
        /// such a value to Base.ThrowFailed, which throws only for negative values.
        /// </summary>
        internal delegate int tFn_ModuleShutdown();

        // Base
        internal delegate int tFn_Base_Addref(IntPtr p);
        /// <summary>
        /// Base calls Addref when it shares a pointer and Release when it gives one up, keeping the
        /// native count in step with the Base objects that hold it.
        /// </summary>
        internal delegate int tFn_Base_Release(IntPtr p);

        // MediaManager
        internal delegate int tFn_MediaManager_CoCreate(ref IntPtr pMediaManager);

        // MediaSource
        internal unsafe delegate int tFn_MediaSource_CoCreateBegin(IntPtr pMediaManager, ref IntPtr ppMediaSource, Byte* buffer, uint size, tFnOnResult fnOnResult, tFnOnResult fnOnSourceReady);
        /// <summary>
        /// The Begin call of each pair takes a tFnOnResult, which ResultCallback can supply, and
        /// the End call takes an IntPtr result; creation also takes a second callback,
        /// fnOnSourceReady, and a byte buffer with its size.
        /// </summary>
        internal delegate int tFn_MediaSource_CoCreateEnd(IntPtr pMediaManager, IntPtr pMediaSource, IntPtr pResult);
        internal delegate int tFn_MediaSource_EndGetInitializeResult(IntPtr pMediaSource, ref int pInitResult, IntPtr pResult);
        internal delegate int tFn_MediaSource_Close(IntPtr pMediaManager, IntPtr pMediaSource, tFnOnResult fnOnResult);
        /// <summary>
        /// The frame callback is registered with a pCookie pointer of the caller's choice,
        /// tFnOnH264Frame also has a pCookie parameter, and pSink comes back through the ref
        /// argument.
        /// </summary>
        internal delegate int tFn_MediaSource_AddCallback(IntPtr pMediaSource, tFnOnH264Frame fnOnframe, IntPtr pCookie, ref IntPtr pSink);
        internal delegate int tFn_MediaSource_AddStatusCallback(IntPtr pMediaSource, tFnOnStatusMessage fnOnStatusMessage);
        /// <summary>
        /// SetProperties, like CoCreateBegin, takes a byte pointer and a byte count, so the caller
        /// must keep the bytes pinned or fixed for the duration of the call.
        /// </summary>
        internal unsafe delegate int tFn_MediaSource_SetProperties(IntPtr pMediaSource, Byte* buffer, uint size);
        internal delegate int tFn_MediaSource_GetPrivateData(IntPtr pMediaSource, IntPtr pBuffer, ref int nSize);
        internal delegate int tFn_MediaSource_GetPrimaryAndSecondaryType(IntPtr pMediaSource, ref Guid Primary, ref Guid Secondary);
        /// <summary>
        /// The file name crosses as bytes and a count rather than as a marshalled string, so the
        /// caller chooses the encoding.
        /// </summary>
        internal unsafe delegate int tFn_MediaSource_StartRecordingBegin(IntPtr pMediaSource, tFnOnResult pFnOnResult, Byte* pFilename, int cbFilename);
        internal delegate int tFn_MediaSource_StartRecordingEnd(IntPtr pMediaSource, IntPtr pResult);
        internal delegate int tFn_MediaSource_StopRecordingBegin(IntPtr pMediaSource, tFnOnResult tFnOnResultUnmanaged);
        internal delegate int tFn_MediaSource_StopRecordingEnd(IntPtr pMediaSource, IntPtr pResult);

        // MediaFrame
        internal delegate ulong tFn_MediaFrame_Time(IntPtr pMediaFrame);
        internal delegate UInt32 tFn_MediaFrame_FrameType(IntPtr pMediaFrame);
        internal delegate UInt32 tFn_MediaFrame_FrameIndex(IntPtr pMediaFrame);
        internal delegate UInt32 tFn_MediaFrame_Size(IntPtr pMediaFrame);
        internal unsafe delegate int tFn_MediaFrame_GetData(IntPtr pMediaFrame, Byte* buffer, UInt32 size);

        // DSDeviceDatabase
        internal delegate int tFn_DSDeviceDB_CoCreate(ref IntPtr pDSDeviceDB);
        /// <summary>
        /// The Get calls take a plain IntPtr to caller memory and a size; DirectShowDeviceDatabase
        /// passes the address of a pinned char array. The Set calls take the database pointer by
        /// ref.
        /// </summary>
        internal delegate int tFn_DSDeviceDB_GetVideoData(IntPtr pDSDeviceDB, IntPtr buffer, uint size);
        internal unsafe delegate int tFn_DSDeviceDB_SetVideoData(ref IntPtr pDSDeviceDB, Byte* buffer, uint size);
        internal delegate int tFn_DSDeviceDB_GetAudioData(IntPtr pDSDeviceDB, IntPtr buffer, uint size);
        internal unsafe delegate int tFn_DSDeviceDB_SetAudioData(ref IntPtr pDSDeviceDB, Byte* buffer, uint size);

        // Video Encoder Selection
        internal delegate int tFn_GetCudaEncoderState();
        
        // NV Graphics Driver Detection
        internal delegate int tFn_CheckNVidiaGraphicsDriver();

        // Callback Delegates
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate int tFnOnResult(IntPtr pResult);

        /// <summary>
        /// The callback types are StdCall because native code calls them; a delegate handed over
        /// must stay reachable as long as the native side may still call it, which ResultCallback
        /// ensures for tFnOnResult with its static table.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate int tFnOnH264Frame(IntPtr pFrame, IntPtr pCookie);

        /// <summary>
        /// The status text arrives as a byte pointer and a byte count rather than as a string,
        /// together with an error flag and a numeric status.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal unsafe delegate int tFnOnStatusMessage(bool error, UInt32 status, Byte* pString, Int32 cbString);
    }
}
