/*
 * Represents one native media source. It turns native frame and status callbacks into the .NET
 * events eOnFrame and eOnStatus, counts the frames it receives, and wraps the native property
 * queries and the begin/end recording calls. The frame and status delegates are stored both in
 * fields and in a static dictionary, which keeps them reachable by the garbage collector while
 * native code may still call them. Initialize must run before any frames arrive, and Dispose drops
 * those references. Frame counting and private-data caching lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using dramevanWorkerManager.Core;

namespace dramevanWorkerManager.Media
{
	public class MediaSource : Base
	{
		/// <summary>
		/// Maps each registered delegate to its source. This static reference keeps the delegates
		/// from being collected while native code holds their function pointers, and it is locked
		/// whenever entries are added or removed.
		/// </summary>
		private static Dictionary<System.Delegate, MediaSource> _callbackKeepAlive = new Dictionary<System.Delegate, MediaSource>();

		private int frameCount;

		public MediaSource(Library dll, IntPtr ptr)
			: base(dll, ptr)
		{
			frameCount = 0;
		}

		/// <param name="frame">The data format is the property for the frame</param>
		public delegate void tFnOnFrame(MediaFrame frame);
		private Library.tFnOnH264Frame _fnOnFrame = null;
		protected IntPtr _pSink = IntPtr.Zero;
		public event tFnOnFrame eOnFrame;

		/// <param name="code">Required; The code of the message</param>
		/// <param name="message">Optional; The message, may be empty</param>
		public delegate void tFnOnStatus(bool error, UInt32 code, string message);
		private Library.tFnOnStatusMessage _fnOnStatus = null;
		public event tFnOnStatus eOnStatus;

		public override void Dispose()
		{
			base.Dispose();

			UnRegisterWin32Callbacks();
		}


		internal void Initialize()
		{
			RegisterWin32Callbacks();
		}

		/// <summary>
		/// Both delegates are added to the keep-alive map before being handed to native code. The
		/// frame callback also returns a sink handle into _pSink, and it passes IntPtr.Zero as the
		/// cookie.
		/// </summary>
		protected void RegisterWin32Callbacks()
		{
			unsafe
			{
				lock (_callbackKeepAlive)
				{
					_fnOnFrame = new Library.tFnOnH264Frame(_OnH264Frame);
					_fnOnStatus = new Library.tFnOnStatusMessage(_OnStatusMessage);
					_callbackKeepAlive[_fnOnFrame] = this;
					_callbackKeepAlive[_fnOnStatus] = this;

					int iResult = _dll.MediaSource_AddCallback(_ptr, _fnOnFrame, IntPtr.Zero, ref _pSink);
					Base.ThrowFailed(iResult);

					iResult = _dll.MediaSource_AddStatusCallback(_ptr, _fnOnStatus);
					Base.ThrowFailed(iResult);
				}
			}
		}

		protected void UnRegisterWin32Callbacks()
		{
			lock (_callbackKeepAlive)
			{
				_callbackKeepAlive.Remove(_fnOnFrame);
				_callbackKeepAlive.Remove(_fnOnStatus);
				_fnOnFrame = null;
				_fnOnStatus = null;
			}
		}

		/// <summary>
		/// The frame is copied into managed memory before the count is raised. The handler is
		/// copied to a local so that an unsubscribe between the null check and the call cannot null
		/// it. Only the handler call is covered by the try; it returns 0 on success or 1 if a
		/// handler throws.
		/// </summary>
		protected int _OnH264Frame(IntPtr pFrame, IntPtr pCookie)
		{
			//Wrap the incoming frame
			MediaFrame frame = new MediaFrame(_dll, pFrame);

			lock (this)
			{
				frameCount++;
			}

			//Call the event
			try
			{
				tFnOnFrame handler = eOnFrame;
				if (handler != null) handler(frame);
				return 0;
			}
			catch (Exception)
			{
				return 1;
			}
		}

		/// <summary>
		/// cbString counts bytes including a 2-byte terminator. A value of 2 or less gives an empty
		/// string; otherwise cbString/2 - 1 characters are read, so 12 bytes give 5 characters.
		/// </summary>
		protected unsafe int _OnStatusMessage(bool error, UInt32 status, byte* pString, int cbString)
		{


            try
            {
                tFnOnStatus handler = eOnStatus;
                if (handler != null)
                {
                    String sStatus;
                    if (cbString <= 2)
                        sStatus = "";
                    else
                        sStatus = Marshal.PtrToStringUni((IntPtr)pString, (cbString / 2) - 1);

                    handler(error, status, sStatus);
                }
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
		}


		/// <summary>
		/// Each read makes one native call that fetches both types and keeps only the primary type.
		/// SecondaryType works the same way.
		/// </summary>
		public Guid PrimaryType
		{
			get
			{
				Guid pPrimary = Guid.Empty;
				Guid pSecondary = Guid.Empty;
				int iResult = _dll.MediaSource_GetPrimaryAndSecondaryType(_ptr,
					ref pPrimary, ref pSecondary);
				Base.ThrowFailed(iResult);

				return pPrimary;
			}
		}

		public Guid SecondaryType
		{
			get
			{
				Guid pPrimary = Guid.Empty;
				Guid pSecondary = Guid.Empty;
				int iResult = _dll.MediaSource_GetPrimaryAndSecondaryType(_ptr,
					ref pPrimary, ref pSecondary);
				Base.ThrowFailed(iResult);

				return pSecondary;
			}
		}

		private byte[] _privateData;
		/// <summary>
		/// Uses a two-call pattern. The first call, with a zero buffer, reports the size in cb.
		/// Unmanaged memory of that size is then filled and copied out, and the copy uses cb as
		/// updated by the second call. The buffer is freed even if the call throws.
		/// </summary>
		protected byte[] _GetPrivateData()
		{
			int cb = 0;
			int iResult = _dll.MediaSource_GetPrivateData(_ptr, IntPtr.Zero, ref cb);
			Base.ThrowFailed(iResult);

			//allocate the global storage
			IntPtr pData = Marshal.AllocHGlobal(cb);
			try
			{
				iResult = _dll.MediaSource_GetPrivateData(_ptr, pData, ref cb);
				Base.ThrowFailed(iResult);

				byte[] resultBytes = new byte[cb];
				Marshal.Copy(pData, resultBytes, 0, cb);
				return resultBytes;
			}
			finally
			{
				//free the global storage
				Marshal.FreeHGlobal(pData);
			}
		}

		/// <summary>
		/// Fetched once under the instance lock and cached. If the fetch throws, the field stays
		/// null and the next read tries again.
		/// </summary>
		public byte[] PrivateData
		{
			get
			{
				lock (this)
				{
					if (_privateData == null) _privateData = _GetPrivateData();
				}
				return _privateData;
			}
		}

		public int getOnFrameSubscriberCount()
		{
			tFnOnFrame fn = null;
			lock (this)
			{
				fn = eOnFrame;
			}

			if (fn == null) return 0;
			return fn.GetInvocationList().Length;
		}

		public int getFrameCount()
		{
			int ret;
			lock (this)
			{
				ret = frameCount;
			}
			return ret;
		}

		/// <summary>
		/// Returns true only when the native call sets the flag to exactly 1.
		/// </summary>
		public bool GetInitializeResult(Base result)
		{
			int isSourceInit = 0;
			int iResult = _dll.MediaSource_EndGetInitializeResult(_ptr, ref isSourceInit, (IntPtr)result);
			Base.ThrowFailed(iResult);
			return (1 == isSourceInit);
		}

		/// <summary>
		/// The filename is passed as UTF-16 with a 2-byte terminator, so "a.mp4" becomes 10+2 = 12
		/// bytes. Because the array always has at least 2 bytes, an empty filename can still be
		/// pinned through index 0.
		/// </summary>
		public bool StartRecordingBegin(string filename, FnOnResult fnResult)
		{
			unsafe
			{
				int cbFilenameDevice = 2 * filename.Length;
				byte[] pFilenameDevice = new byte[cbFilenameDevice + 2];

				char[] arrFilenameDevice = filename.ToCharArray();
				System.Buffer.BlockCopy(arrFilenameDevice, 0, pFilenameDevice, 0, cbFilenameDevice);
				System.Buffer.BlockCopy("\0".ToCharArray(), 0, pFilenameDevice, cbFilenameDevice, 2);

				fixed (byte* fst = &pFilenameDevice[0])
				{
					ResultCallback fnCallback = new ResultCallback(this, fnResult);
					int iResult = _dll.MediaSource_StartRecordingBegin(_ptr,
						(Library.tFnOnResult)fnCallback, fst, (cbFilenameDevice + 2));
					Base.ThrowFailed(iResult);

					return (0 == iResult);
				}
			}
		}

		public bool StartRecordingEnd(Base pResult)
		{
			int iResult = _dll.MediaSource_StartRecordingEnd(_ptr, (IntPtr)pResult);
			Base.ThrowFailed(iResult);

			return (0 == iResult);
		}

		public bool StopRecordingBegin(FnOnResult fnResult)
		{
			ResultCallback fnCallback = new ResultCallback(this, fnResult);
			int iResult = _dll.MediaSource_StopRecordingBegin(_ptr, (Library.tFnOnResult)fnCallback);
			Base.ThrowFailed(iResult);

			return (0 == iResult);
		}

		public bool StopRecordingEnd(Base pResult)
		{
			int iResult = _dll.MediaSource_StopRecordingEnd(_ptr, (IntPtr)pResult);
			Base.ThrowFailed(iResult);

			return (0 == iResult);
		}
	}
}
