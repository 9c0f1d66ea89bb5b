/*
 * Wraps the native media manager handle. It starts creating a media source, closes sources, and
 * serializes string properties into the byte layout that the native create call expects. Begin
 * calls run under Library.Lock. Each FnOnResult is wrapped in a ResultCallback and cast to the
 * native callback type, so results arrive asynchronously. CreateMediaSourceEnd and Close take the
 * MediaSource that CreateMediaSourceBegin returned.
 */
using System;
using System.Collections.Generic;
using dramevanWorkerManager.Core;
using System.Collections;

namespace dramevanWorkerManager.Media
{
    public class MediaManager : Base
    {
        internal MediaManager(Library dll, IntPtr ptr)
            : base(dll, ptr)
        {

        }

        /// <summary>
        /// The native call fills sink with the new source handle. That handle is wrapped and given
        /// its frame and status callbacks before anything is returned. fnSourceReady is wrapped
        /// separately from fnResult, so the caller gets two distinct notifications. The source
        /// comes back at once, while its creation is still in progress.
        /// </summary>
        public MediaSource CreateMediaSourceBegin(IEnumerable<KeyValuePair<string, string>> properties,
                                /* Callback */ FnOnResult fnResult,
                                /* Callback */ FnOnResult fnSourceReady)
        {
            MediaSource pMediaSource = null;
            unsafe
            {
                ResultCallback fnCallback = new ResultCallback(this, fnResult);
                ResultCallback fnSourceReadyCallback = new ResultCallback(this, fnSourceReady);

            lock (Library.Lock)
            {
                IntPtr sink = IntPtr.Zero;
                byte[] pProperties = SerializeProperties(properties);
                fixed (byte* pSerializedProperties = pProperties)
                {
                    uint cbSerializedProperties = (uint)pProperties.Length;

                    int iResult = _dll.MediaSource_CoCreateBegin(_ptr, ref sink,
                        pSerializedProperties, cbSerializedProperties,
                        (Library.tFnOnResult)fnCallback, (Library.tFnOnResult)fnSourceReadyCallback);
                    Base.ThrowFailed(iResult);
                }

                pMediaSource = new MediaSource(_dll, sink);
                pMediaSource.Initialize();
            }
            }
            //CreateMediaSourceEnd should be called in the callback we just gave to Begin
            return pMediaSource;
        }

        /// <summary>
        /// Unlike the other calls here, this one reports failure as false rather than passing the
        /// result code to ThrowFailed. It returns true only for a native result of 0.
        /// </summary>
        public bool CreateMediaSourceEnd(MediaSource mediaSource, Base result)
        {
            int iResult = _dll.MediaSource_CoCreateEnd(_ptr, (IntPtr)mediaSource, (IntPtr)result);
            return (0 == iResult);
        }

        public void Close(MediaSource mediaSource, FnOnResult fnResult)
        {
            ResultCallback fnCallback = new ResultCallback(this, fnResult);
            int iResult = _dll.MediaSource_Close(_ptr, (IntPtr)mediaSource, (Library.tFnOnResult)fnCallback);
            Base.ThrowFailed(iResult);
        }

        /// <summary>
        /// Writes each key and value as UTF-16 code units, each followed by a 2-byte null
        /// terminator. For example, key "ab" with value "c" takes 4+2+2+2 = 10 bytes. An empty
        /// sequence gives a zero-length array.
        /// </summary>
        protected byte[] SerializeProperties(IEnumerable<KeyValuePair<string, string>> properties)
        {
            int cLength = 0;

            //Calculate how much space we need in bytes
            foreach (KeyValuePair<string, string> property in properties)
            {
                cLength += property.Key.Length * 2;
                cLength += property.Value.Length * 2;
                cLength += 4;
            }

            byte[] serialized = new byte[cLength];
            {
                int step = 0;
                // The sequence is enumerated a second time here, so it must yield the same pairs
                // as the sizing pass, or the offsets will not match the allocated length.
                foreach (KeyValuePair<string, string> property in properties)
                {
                    //Name
                    char[] _name = property.Key.ToCharArray();
                    int cbName = 2 * _name.Length;
                    System.Buffer.BlockCopy(_name, 0, serialized, step, cbName);
                    step += cbName;
                    System.Buffer.BlockCopy("\0".ToCharArray(), 0, serialized, step, 2);
                    step += 2;

                    //Value
                    char[] _value = property.Value.ToCharArray();
                    int cbValue = 2 * _value.Length;
                    System.Buffer.BlockCopy(_value, 0, serialized, step, cbValue);
                    step += cbValue;
                    System.Buffer.BlockCopy("\0".ToCharArray(), 0, serialized, step, 2);
                    step += 2;
                }

                return serialized;
            }
        }
    }
}
